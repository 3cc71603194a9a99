/*
 * Pairs a session Id with its history XML; both values are set only by the constructor, which
 * rejects a null XML string but accepts an empty one.
 */
using System;

namespace Brimerel.MIP.Platform.Domain {
    public class SessionHistory{
        #region Constructor

        public SessionHistory(Guid sessionId, string xmlHistoryData) {
            if (xmlHistoryData == null) {
                throw new ArgumentNullException("xmlHistoryData");
            }

            SessionId = sessionId;
            XmlHistory = xmlHistoryData;
        }
        #endregion Constructor
        #region Properties
        public Guid SessionId { get; private set; }
        public string XmlHistory { get; private set; }
        #endregion

    }
}//namespace Brimerel.MIP.Platform.Domain
