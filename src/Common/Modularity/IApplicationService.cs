namespace Brimerel.MIP.Common.Modularity
{
    /// <summary>
    /// Marks a service that the application's module host provides.
    /// </summary>
    public interface IApplicationService
    {
    }
}
