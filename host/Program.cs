// The Unity player's part: builds the scenes and runs the frames (filled in by the start issue).
public static class Program
{
    public static void Main(string[] args)
    {
    }
}
