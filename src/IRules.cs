using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Base module for defining the rules of the step use; 
    /// the basis for the protocol-editor rules and the result-editor rules
    /// </summary>
    public interface IRules
    {
        /// <summary>
        /// Gets the current session object
        /// </summary>
        Session CurrentSession { get; }


        /// <summary>
        /// Clears the list of step-types currently stored
        /// </summary>
        void ClearStepTypes();

        /// <summary>
        /// Adds a new step-type to the list in this instance
        /// </summary>
        /// <param name="type">The new step-type to add</param>
        void AddStepType(StepType type);

        /// <summary>
        /// Determines if any of the given parents can add the given type of step as a child
        /// (optionally, can the given parents add the give type entirely)
        /// </summary>
        /// <param name="parents">Collection of step type parents to consider.</param>
        /// <param name="child">The child to validate</param>
        /// <param name="grandChildren">Collection of potential grand-children steps, to consider if required</param>
        /// <returns>True if closure is maintained, false otherwise</returns>
        bool CanHaveThisAsChild(IEnumerable<StepType> parents, StepType child, IEnumerable<StepType> grandChildren = null);

        /// <summary>
        /// Gets the list of step-types currently stored
        /// </summary>
        IEnumerable<StepType> GetAvailableStepTypes();

        /// <summary>
        /// Gets the list of step types able to add a step of the specified type
        /// </summary>
        /// <param name="type">The step type to be added</param>
        /// <returns>The list of step types able to add a step of the specified type</returns>
        IEnumerable<StepType> GetAvailableStepTypes(IEnumerable<StepType> parents);
    }
}
