using System;
using SearchTableWorksEnums;

namespace SearchTableWorks
{
    /// <summary>
    /// One failure while a search table row of an article or lamp was made or written.
    /// </summary>
    public class EntryError
    {
        public EntryError(int id, int langId, SearchCategories category, ProductParts part, Exception exception, string message, string identifier)
        {
            Id = id;
            LangId = langId;
            Category = category;
            Part = part;
            Exception = exception;
            Message = message;
            Identifier = identifier;
        }

        public int Id { get; }
        public int LangId { get; }
        public SearchCategories Category { get; }
        public ProductParts Part { get; }
        public Exception Exception { get; }
        public string Message { get; }
        public string Identifier { get; }
    }
}
