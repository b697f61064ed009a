// A race against a friend's challenge score.
public class ChallengedMode : Mode
{
}
