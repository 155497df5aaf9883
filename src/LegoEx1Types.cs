using Microsoft.Ccr.Core;
using Microsoft.Dss.Core.Attributes;
using Microsoft.Dss.ServiceModel.Dssp;
using W3C.Soap;
using System.Xml.Serialization;

namespace Robotics.LegoEx1
{
    /// <summary>
    /// LegoEx1 Contract class
    /// </summary>
    public sealed class Contract
    {
        /// <summary>
        /// The Dss Service Identifier
        /// </summary>
        public const string Identifier = "http://schemas.tempuri.org/2007/03/legoex1.html";
    }
    
    /// <summary>
    /// LegoEx1 State
    /// </summary>
    [DataContract]
    public class LegoEx1State
    {
        /// <summary>
        /// Starts false. Set true by pressing A and never reset by this service; other services
        /// read it through Get.
        /// </summary>
        [DataMember]
        public bool MotorEnabled;
    }

    /// <summary>
    /// LegoEx1 Main Operations Port
    /// </summary>
    public class LegoEx1Operations : PortSet<DsspDefaultLookup, DsspDefaultDrop, Get>
    {
    }

    /// <summary>
    /// Get
    /// </summary>
    public class Get : Get<GetRequestType, PortSet<LegoEx1State, Fault>>
    {
    }
}
