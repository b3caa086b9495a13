using System;

// Builds a match, then runs one frame for each line of standard input.
public static class Program
{
    public static void Main()
    {
        Match.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Match.Run(line);
        }
    }
}
