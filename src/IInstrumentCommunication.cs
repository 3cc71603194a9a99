using System;
using System.Xml;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Interface for Instrument Communications classes.  
    /// Describes Instrument Communication protocol to instrument
    /// </summary>
    public interface IInstrumentCommunication 
    {
        /// <summary>
        /// Occurs when a new command has been sent.
        /// </summary>
        event EventHandler<CommunicationMessageEventArgs> NewCommand;

        /// <summary>
        /// Occurs when a new response has been receive.
        /// </summary>
        event EventHandler<CommunicationMessageEventArgs> NewResponse;

        /// <summary>
        /// Occurs when a communication error occurred.
        /// </summary>
       event EventHandler<CommunicationMessageEventArgs> CommunicationError;

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Connects the specified product id and serial number for the alrady set communication protocol.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="sendErrorEvent">once the connection is broken helps to receive/not receive error event</param>
        /// <returns><c>true</c> if the co0nnection is succesfull; otherwise, <c>false</c>.</returns>
        bool Connect(short productId, string serialNumber, bool sendErrorEvent = true);

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Sends the command and gets the response.
        /// </summary>
        /// <param name="command">The command string.</param>
        /// <returns>the response from instrument</returns>
        bool SendCommand(string command);

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        void Dispose();

        /// <summary>
        /// Tries to abort the current connection. <see cref="InstrumentCommunicationBaseV2"/> does not provide an 
        /// instrument specific abort behavior, but the actual commuicationimplementation might. 
        /// </summary>
        /// <returns>
        /// True, if the abort could be done.
        /// False, if the abort is not supported.
        /// </returns>
        bool Abort();

        /// <summary>
        /// Sets the connection parameters taht are maintained in the instrument capabilities xml file.
        /// </summary>
        /// <param name="parameters">The parameters</param>
        void SetConnectionParameters(XmlElement parameters);

        /// <summary>
        /// Sets the connection parameters at different times like Virtual EAV connections etc.
        /// </summary>
        /// <param name="communicationProtocol">The communication protocol.</param>
        void SetConnectionParameters(string communicationProtocol);

        /// <summary>
        /// Gets a collection of the instrument's connection and communication parameters.
        /// </summary>
        /// <returns>The connection parameters.</returns>
        string GetConnectionParameters();
    }
}
