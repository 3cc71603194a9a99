namespace Brimerel.MIP.Platform.Domain
{
   using System;

   /// <summary>
   /// State object for the Layout Management Service.
   /// </summary>
   public class LayoutManagerState
   {
      /// <summary>
      /// The three members record a session, a time and a plate layout.
      /// </summary>
      public Guid SessionId { get; set; }

      public DateTime Time { get; set; }

      public PlateLayout PlateLayout { get; set; }
   }
}
