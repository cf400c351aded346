namespace LocalizeSpace
{
    /// <summary>
    /// The UIManager panels' name for the global Localizator: the same table and language.
    /// </summary>
    public class Localizator
    {
        public static readonly Localizator Instance = new Localizator();

        public string CurrentLanguage
        {
            get { return global::Localizator.CurrentLanguage; }
        }

        public string GetWord(string key)
        {
            return global::Localizator.GetWord(key);
        }
    }
}
