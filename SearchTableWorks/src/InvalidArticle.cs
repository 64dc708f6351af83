namespace SearchTableWorks
{
    /// <summary>
    /// An article left out of the search tables, and why.
    /// </summary>
    public class InvalidArticle
    {
        public InvalidArticle(string identifier, string number, string name, string message)
        {
            Identifier = identifier;
            Number = number;
            Name = name;
            Message = message;
        }

        public string Identifier { get; }
        public string Number { get; }
        public string Name { get; }
        public string Message { get; }
    }
}
