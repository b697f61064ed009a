// Stand-in for the game's challenge server: it keeps the challenges it is sent.
using System.Collections.Generic;

public static class ChallengeServer
{
    public class Challenge
    {
        public string to, from;
        public long score;
    }

    public static List<Challenge> Sent = new List<Challenge>();

    public static void Send(string toPlayerId, string fromPlayerId, long score)
    {
        Sent.Add(new Challenge { to = toPlayerId, from = fromPlayerId, score = score });
    }

    // Tests start from an empty server.
    public static void Reset()
    {
        Sent.Clear();
    }
}
