namespace Ralvolio.Core
{
    /// <summary>
    /// The languages that table and column labels are kept in.
    /// </summary>
    public enum Language
    {
        DE,
        FR,
        IT,
        EN,
        NL,
        ES,
        HR
    }
}
