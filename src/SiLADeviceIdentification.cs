using System.Runtime.Serialization;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// SiLA compatible device identification document
    /// </summary>
    [DataContract(Namespace = "http://sila-standard.org")]
    public class SiLADeviceIdentification
    {
        /// <summary>
        /// Supported wsdl definitions
        /// </summary>
        [DataMember(IsRequired = true, Name = "Wsdl")]
        public string Wsdl { get; set; }

        /// <summary>
        /// SiLA interface version used by the device
        /// </summary>
        [DataMember(IsRequired = true, Name = "SiLAInterfaceVersion")]
        public string SiLAInterfaceVersion { get; set; }

        /// <summary>
        /// SiLA device class identifier
        /// </summary>
        [DataMember(IsRequired = true, Name = "SiLADeviceClass")]
        public int SiLADeviceClass { get; set; }

        /// <summary>
        /// SiLA device class interface version
        /// </summary>
        [DataMember(IsRequired = true, Name = "SiLADeviceClassVersion")]
        public string SiLADeviceClassVersion { get; set; }

        /// <summary>
        /// Device specific SiLA sub device class identifiers
        /// </summary>
        [DataMember(IsRequired = true, Name = "SiLASubDeviceClass")]
        public int[] SiLASubDeviceClass { get; set; }

        /// <summary>
        /// Device manufacturer, client can use this e.g. to load the right UI
        /// </summary>
        [DataMember(IsRequired = true, Name = "DeviceManufacturer")]
        public string DeviceManufacturer { get; set; }

        /// <summary>
        /// Device name, client can use this e.g. to load the right UI
        /// </summary>
        [DataMember(IsRequired = true, Name = "DeviceName")]
        public string DeviceName { get; set; }

        /// <summary>
        /// Device instance serial number, information only.
        /// </summary>
        [DataMember(IsRequired = true, Name = "DeviceSerialNumber")]
        public string DeviceSerialNumber { get; set; }

        /// <summary>
        /// Device firmware version, information only.
        /// </summary>
        [DataMember(IsRequired = true, Name = "DeviceFirmwareVersion")]
        public string DeviceFirmwareVersion { get; set; }
    }
}
