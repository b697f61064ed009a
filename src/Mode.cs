// Base class of the game modes; GameManager.currentGameMode holds the chosen mode's type.
public class Mode
{
}
