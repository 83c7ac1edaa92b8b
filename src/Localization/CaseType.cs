namespace DominoStars.Localization
{
    /// <summary>
    /// These values are explicit and start at 1, so a serialized or defaulted zero matches no case.
    /// </summary>
    public enum CaseType
    {
        UpperFirst = 1, // Make first letter UPPER
        Lower = 2, // Make all letters lower
        Upper = 3, // Make all letters UPPER
        Unformatted = 4 // Keep case as defined in the dictionary
    }
}
