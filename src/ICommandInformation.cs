using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Any kind of information that relates to a back end command. The interface mainly consist of generic command information like the command itself, the matchCommandTypeString as well as the unique request id.
    /// </summary>
    public interface ICommandInformation
    {
        /// <summary>
        /// Gets the unique id for the command. The id is generaten on construction of a concrete command and does not change.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Gets or sets the type of the i command.
        /// </summary>
        /// <value>
        /// The type of the i command.
        /// </value>
        CommandType CommandType { get; set; }

        /// <summary>
        /// Gets or sets the string representation of the command, including the request id and the command arguments.
        /// </summary>
        /// <value>
        /// The string representation of the command.
        /// </value>
        string CommandString { get; set; }

        /// <summary>
        /// Gets or sets the string identifier of the command's first back end specific answer. If this answer is received, the command may be considered being executed.
        /// </summary>
        /// <value>
        /// The string identifier of the command's first back end specific answer.
        /// </value>
        string MatchCommandTypeString { get; set; }

        /// <summary>
        /// Gets or sets the request id of the command. If the request id is set to -1 the command can not be an answer from the command to the command's receiver.
        /// </summary>
        /// <value>
        /// The request id of the command.
        /// </value>
        int RequestId { get; set; }


        /// <summary>
        /// Gets or sets the flag indicating whether the actions are blocking at the facade level or not.
        /// </summary>
        /// <value>
        /// The flag indicating whether the actions are blocking at the facade level or not.
        /// </value>
        bool IsBlocking { get; set; }
    }
}
