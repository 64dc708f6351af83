namespace Landeno.Fennorix.Catalogue.Services.Notify
{
    /// <summary>
    /// A yes/no question.
    /// </summary>
    public interface IQuestionMessage : ICanSayYes<IQuestionMessage>, ICanSayNo<IQuestionMessage>
    {
    }
}
