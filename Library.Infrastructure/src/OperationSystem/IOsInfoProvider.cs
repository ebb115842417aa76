namespace Library.Infrastructure.OperationSystem
{
    public interface IOsInfoProvider
    {
        string GetName();

        string GetProcessorName();
    }
}
