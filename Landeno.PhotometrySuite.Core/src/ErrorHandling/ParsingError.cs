namespace Landeno.PhotometrySuite.ErrorHandling.Public;

/// <summary>
/// A problem found while reading a file: the line number, the line's content and what is wrong.
/// </summary>
public class ParsingError
{
    public ParsingError(int line, string content, string description)
    {
        Line = line;
        Content = content;
        Description = description;
    }

    public int Line { get; }

    public string Content { get; }

    public string Description { get; }

    public override string ToString() => $"Line {Line}: {Description} ({Content})";
}
