namespace Brimerel.MIP.Platform.Domain
{
   using System;
   using System.Text;

   /// <summary>
   /// This is an item for the import list in the Platform UI.
   /// </summary>
   public class ImportItem
   {
      /// <summary>
      /// Gets or sets the name.
      /// </summary>
      /// <value>
      /// The name.
      /// </value>
      public string Name { get; set; }

      /// <summary>
      /// Gets or sets the type.
      /// </summary>
      /// <value>
      /// The type.
      /// </value>
      public string Type { get; set; }

      /// <summary>
      /// Gets or sets the id.
      /// </summary>
      /// <value>
      /// The id.
      /// </value>
      public Guid Id { get; set; }

      /// <summary>
      /// Gets or sets the file id.
      /// </summary>
      public int FileId { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this <see cref="ImportItem"/> can be imported.
      /// </summary>
      /// <value>
      ///   <c>true</c> if import; otherwise, <c>false</c>.
      /// </value>
      public bool CanImport { get; set; }

      /// <summary>
      /// Gets or sets the file path.
      /// </summary>
      /// <value>
      /// The file path.
      /// </value>
      public string FilePath { get; set; }

      /// <summary>
      /// Gets or sets the product id.
      /// </summary>
      public Int16 ProductId{ get; set; }

      /// <summary>
      /// Gets or sets the type of the instrument.
      /// </summary>
      /// <value>
      /// The type of the instrument.
      /// </value>
      public string InstrumentType { get; set; }

      /// <summary>
      /// Gets or sets the validated.
      /// </summary>
      /// <value>
      /// The validated.
      /// </value>
      public bool Validated { get; set; }

      /// <summary>
      /// Gets or sets the is legacy.
      /// </summary>
      /// <value>
      /// The is legacy.
      /// </value>
      public bool IsLegacy { get; set; }

      /// <summary>
      /// Gets or sets the encoding.
      /// </summary>
      /// <value>
      /// The encoding.
      /// </value>
      public Encoding Encoding { get; set; }
   }
}
