/*
 * Holds session metadata and two lookups that map plate and step Guids to integer indexes. Plates
 * and Steps are the serializable form of those lookups, because XmlSerializer writes only public
 * members and skips the private dictionarizer fields. After loading, call InitDictionaries to
 * rebuild the lookups from the lists. Before saving, call DictionariesToList so the lists reflect
 * every index generated since.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    public class SessionContainer
    {
        /// <summary>
        /// Private, so not serialized; rebuilt from Steps by InitDictionaries.
        /// </summary>
        private ListDictionarizer<Guid> _stepsDictionarizer = new ListDictionarizer<Guid>();
        private ListDictionarizer<Guid> _platesDictionarizer = new ListDictionarizer<Guid>();

        public SessionContainer()
        {
            Plates = new List<IntGuidPair>();
            Steps = new List<IntGuidPair>();
        }

        [XmlAttribute("DataContentRevision")]
        public int DataContentRevision { get; set; }

        [XmlAttribute("DataSchemaRevision")]
        public int DataSchemaRevision { get; set; }

        public byte[] SessionHash { get; set; }

        public byte[] MeasurementHash { get; set; }

        public byte[] LogHash { get; set; }

        public byte[] AuditTrailHash { get; set; }

        public byte[] SignatureHash { get; set; }
        
        public byte[] DisabledHash { get; set; }

        public string TempFolder { get; set; }

        public string OriginalLoadPath { get; set; }

        public List<IntGuidPair> Plates { get; set; }

        public List<IntGuidPair> Steps { get; set; }

        public Guid GetPlateId(int plateIndex)
        {
            return _platesDictionarizer.GetValue(plateIndex);
        }

        /// <summary>
        /// Guid.Empty maps to index 0 without a lookup, so an unset plate reference serializes as
        /// 0.
        /// </summary>
        public int GetPlateIndex(Guid plateId)
        {
            if (plateId == Guid.Empty)
            {
                return 0;
            }
            return _platesDictionarizer.GetIndex(plateId);
        }

        public void GeneratePlateIndexes(IEnumerable<Guid> plateIds)
        {
            _platesDictionarizer.Add(plateIds);
        }

        public Guid GetStepId(int stepIndex)
        {
            return _stepsDictionarizer.GetValue(stepIndex);
        }

        /// <summary>
        /// Guid.Empty maps to index 0 without a lookup, as for plates.
        /// </summary>
        public int GetStepIndex(Guid stepId)
        {
            if (stepId == Guid.Empty)
            {
                return 0;
            }
            return _stepsDictionarizer.GetIndex(stepId);
        }

        public void GenerateStepIndexes(IEnumerable<Guid> stepIds)
        {
            _stepsDictionarizer.Add(stepIds);
        }

        /// <summary>
        /// Must run after deserialization, before any Get call, or the lookups stay empty.
        /// </summary>
        public void InitDictionaries()
        {
            _platesDictionarizer.Initialize(Plates.Select(s => new KeyValuePair<int, Guid>(s.Key, s.Value)));
            _stepsDictionarizer.Initialize(Steps.Select(s => new KeyValuePair<int, Guid>(s.Key, s.Value)));
        }

        /// <summary>
        /// Replaces both lists with fresh copies of the current mappings, so stale entries in the
        /// lists are discarded.
        /// </summary>
        public void DictionariesToList()
        {
            Plates = _platesDictionarizer.GetKeyValuePairs().Select(s => new IntGuidPair() { Key = s.Key, Value = s.Value }).ToList();
            Steps = _stepsDictionarizer.GetKeyValuePairs().Select(s => new IntGuidPair() { Key = s.Key, Value = s.Value }).ToList();
        }

        public class IntGuidPair
        {
            public int Key { get; set; }
            public Guid Value { get; set; }
        }
    }
}
