/*
 * Holds one validation finding as settable properties. CollectionIndex starts at -1, so an unset
 * index differs from the first element, index 0.
 */
using System;

namespace Brimerel.MIP.Platform.Domain {
  public class ValidationError {
    public ValidationError()
    {
      CollectionIndex = -1;
    }
    public ValidationErrorCategory Category { get; set; }
    public Severity Severity { get; set; }
    public Guid StepId { get; set; }
    public Guid StepCausingError { get; set; }
    public Guid SampleGroup { get; set; }
    public string Property { get; set; }
    public int CollectionIndex { get; set;}
    public string Message { get; set; }
  }
}
