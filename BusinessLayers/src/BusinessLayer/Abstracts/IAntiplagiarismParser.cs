namespace BusinessLayer.Abstracts
{
    /// <summary>
    /// Calculates a numeric score for a text.
    /// </summary>
    internal interface IAntiplagiarismParser
    {
        double Calculate(string text);
    }
}
