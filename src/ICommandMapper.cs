using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Translates domain objects (eg. <see cref="IExecutableStep"/>) into instrument instructions. This translation expects the command executor does not need to prepare the actual command. 
    /// </summary>
    public interface ICommandMapper
    {
        #region Communication

        /// <summary>
        /// Creates the connect action if the protocol specific implementation requires one. 
        /// </summary>
        /// <returns></returns>
        System.Func<bool> GetConnect();

        /// <summary>
        /// Creates the disconnect action for the connection between the intrument and MIP if the protocol specific implementation has one. 
        /// </summary>
        /// <returns></returns>
        System.Action GetDisconnect();

        #endregion


        #region handshake / bye bye / shutdown

        /// <summary>
        /// Gets the commands for handshake.
        /// </summary>
        /// <returns>The commands for handshake.</returns>
        Queue<IInstrumentCommand> Handshake();

        /// <summary>
        /// Gets the special commands additional needed after handshake to set general properties of the device.
        /// </summary>
        /// <returns>All the Protocol Specific commands which will be done after the handshake.</returns>
        Queue<IInstrumentCommand> PostHandshakeCommands();

        /// <summary>
        /// Parses the reply for Handshake.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>True if the response corresponds to the models handshake success case.</returns>
        bool HandleReplyData(IResponse response);

        /// <summary>
        /// Gets the commands for bye bye
        /// </summary>
        /// <param name="isAppShutDown">flag to indicate if the the ByeBye is called due to application is requested to shut down.</param>
        /// <returns>The commands for bye bye</returns>
        Queue<IInstrumentCommand> Byebye(bool isAppShutDown = false);

        /// <summary>
        /// Dispose
        /// </summary>
        void Dispose();

        #endregion

        #region Map commands

        /// <summary>
        /// Determines if the mapper has more commands and returns the next step.
        /// </summary>
        /// <param name="nextCommands">The next commands.</param>
        /// <returns>True if has comnadns.</returns>
        bool HasMoreCommands(out Queue<IInstrumentCommand> nextCommands);

        /// <summary>
        /// Maps the specified executable step into instrument commands.
        /// </summary>
        /// <param name="executableStep">The executable step.</param>
        /// <returns>Queue of instrument commands for one safe step.</returns>
        Queue<IInstrumentCommand> Map(IExecutableStep executableStep);

        /// <summary>
        /// Convert the command info to the insturment command.
        /// </summary>
        /// <param name="cmdInfo">The command info.</param>
        /// <returns>Instrument command.</returns>
        IInstrumentCommand Map(ICommandInformation cmdInfo);

        #endregion

        #region Responses

        /// <summary>
        /// Parses the protocol specific response to IResponse.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>An IResponse with all the code-relevant Information</returns>
        IResponse ParseResponse(string response);

        /// <summary>
        /// Parses the protocol specific response to IResponse collection.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>Am IResponse with all the code-relevant Information</returns>
        Queue<IResponse> ParseResponses(string response);

        #endregion

        #region instrument procedure

        /// <summary>
        /// Gets the command list needed for instrument procedure.
        /// </summary>
        /// <param name="procedure">The procedure.</param>
        /// <returns>commands needed for instrument procedure</returns>
        Queue<IInstrumentCommand> ExecuteInstrumentProcedure(IInstrumentProcedure procedure);

        #endregion

        #region EAK

        /// <summary>
        /// Gets the command list needed to acknowledg any error in the instrument.
        /// </summary>
        /// <returns></returns>
        Queue<IInstrumentCommand> GetEak();

        /// <summary>
        /// Gets the command list needed to acknowledg any error in the instrument.
        /// </summary>
        /// <returns></returns>
        Queue<IInstrumentCommand> GetPlateMoveToDefault();

        #endregion
        /// <summary>
        /// Gets the next request id for a command.
        /// </summary>
        /// <returns>The next request id</returns>
        int GetNextRequestId();
    }
}
