using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Creates web-service client instances; the caller owns each instance and closes or disposes
    /// it when it has those members.
    /// </summary>
    public interface IReportingProviderCreator
    {
        /// <summary>
        /// Creates an instance of an XSD-generated Web service. 
        /// If the given Web service implements an interface that is derived from IDisposable, Dispose and IClientChannel.Close() 
        /// methods are already defined by the xsd code generator, thus extension methods are not necessary. 
        /// See http://msdn.microsoft.com/en-us/library/aa529534.aspx to learn about the inheritance model of the ClientBase class.
        /// 
        /// Without implementing IDisposable or IClientChannel, note that the given web service might not have Dispose, Open, Close and Abort methods.
        /// See http://msdn.microsoft.com/en-us/library/ms730064.aspx for more information about the proper use of the given Web service.
        /// </summary>
        /// <typeparam name="T">The Web service type</typeparam>
        /// <returns>An instance of the given Web service type</returns>
        T Create<T>() where T : class;
    }
}
