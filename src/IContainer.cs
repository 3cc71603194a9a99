using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The public interface of the application container.
    /// </summary>
    public interface IContainer : IDisposable
    {
        /// <summary>
        /// Gets the exported value.
        /// </summary>
        /// <typeparam name="T">The interface identifying the component to be resolved</typeparam>
        /// <returns>The value</returns>
        T GetExportedValue<T>();

        /// <summary>
        /// Gets the exported value.
        /// </summary>
        /// <typeparam name="T">The interface identifying the component to be resolved</typeparam>
        /// <param name="contractName">The contract name.</param>
        /// <returns>The value</returns>
        T GetExportedValue<T>(string contractName);

        /// <summary>
        /// Gets the export.
        /// </summary>
        /// <typeparam name="T">The interface identifying the component to be resolved</typeparam>
        /// <returns>A <see cref="Lazy{T}"/>containing an instance of the component</returns>
        Lazy<T> GetExport<T>();

        /// <summary>
        /// Gets the export.
        /// </summary>
        /// <typeparam name="T">The interface identifying the component to be resolved</typeparam>
        /// <param name="contractName">The contract name.</param>
        /// <returns>A <see cref="Lazy{T}"/> containing an instance of the component</returns>
        Lazy<T> GetExport<T>(string contractName);

        /// <summary>
	    /// Get the Type of the first component with the given key.
	    /// </summary>
        /// <typeparam name="T">The interface identifying the component to be resolved</typeparam>
        /// <returns>The Type of the export if it exists</returns>
        Type GetDefinedType<T>();

        /// <summary>
        /// Composes the exported value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="exportedValue">The exported value.</param>
        void ComposeExportedValue<T>(T exportedValue);

        /// <summary>
        /// Composes the exported value.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="contractName">Name of the contract.</param>
        /// <param name="exportedValue">The exported value.</param>
        void ComposeExportedValue<T>(string contractName, T exportedValue);
    }
}
