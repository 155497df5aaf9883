// Stand-in for the DSS service runtime (Microsoft.Dss.*, W3C.Soap), the host that loads a service:
// not a rebuild, only what lets this service's own code run.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Ccr.Core;
using Microsoft.Dss.Core.Attributes;
using Microsoft.Dss.ServiceModel.Dssp;

namespace W3C.Soap
{
    public class Fault { }
}

namespace Microsoft.Dss.Core.Attributes
{
    public class ContractAttribute : Attribute { public ContractAttribute(string identifier) { } }

    public class DataContractAttribute : Attribute { }

    public class DataMemberAttribute : Attribute { }

    public class ServicePortAttribute : Attribute
    {
        public bool AllowMultipleInstances;

        public ServicePortAttribute(string path) { }
    }

    public class PartnerAttribute : Attribute
    {
        public readonly string Name;
        public string Contract;
        public PartnerCreationPolicy CreationPolicy;

        public PartnerAttribute(string name) => Name = name;
    }

    public enum ServiceHandlerBehavior { Concurrent }

    public class ServiceHandlerAttribute : Attribute { public ServiceHandlerAttribute(ServiceHandlerBehavior behavior) { } }
}

namespace Microsoft.Dss.ServiceModel.Dssp
{
    public enum PartnerCreationPolicy { CreateAlways, UsePartnerListEntry }

    public class DsspDefaultLookup { }

    public class DsspDefaultDrop { }

    public class GetRequestType { }

    public class Get<TBody, TResponse> where TBody : new() where TResponse : new()
    {
        public TBody Body = new TBody();
        public TResponse ResponsePort = new TResponse();
    }

    // What the host hands a service: its partners' ports by name; on start, its main port.
    public class DsspServiceCreationPort : Dictionary<string, PortSet>
    {
        public PortSet MainPort;
    }
}

namespace Microsoft.Dss.ServiceModel.DsspServiceBase
{
    public class DsspServiceBase
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly DsspServiceCreationPort _creationPort;

        public DsspServiceBase(DsspServiceCreationPort creationPort) => _creationPort = creationPort;

        public void StartService() => Start();

        protected virtual void Start()
        {
            foreach (FieldInfo field in GetType().GetFields(Members))
            {
                PartnerAttribute partner = field.GetCustomAttribute<PartnerAttribute>();
                if (partner != null)
                    field.SetValue(this, _creationPort[partner.Name]);
                if (field.IsDefined(typeof(ServicePortAttribute)))
                    _creationPort.MainPort = (PortSet)field.GetValue(this);
            }
            foreach (MethodInfo method in GetType().GetMethods(Members))
            {
                if (method.IsDefined(typeof(ServiceHandlerAttribute)))
                    _creationPort.MainPort.PortOf(method.GetParameters()[0].ParameterType).Receive(message =>
                    {
                        var handler = (IEnumerator<ITask>)method.Invoke(this, new[] { message });
                        // The iterator resumes right after each task is activated, without waiting
                        // for its receive to fire as a CCR iterator handler would.
                        while (handler.MoveNext())
                            Activate(handler.Current);
                    });
            }
        }

        protected void Activate(ITask task) => task.Activate();

        /// <summary>
        /// Prints to the console, where DSS would write to its log.
        /// </summary>
        protected void LogInfo(string text) => Console.WriteLine(text);
    }
}
