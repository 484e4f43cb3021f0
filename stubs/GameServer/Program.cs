// Stand-in for the game's web server (filled in by the web services issue).
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
