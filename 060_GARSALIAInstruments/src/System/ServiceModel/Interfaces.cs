/*
 * Declares types in the System.ServiceModel namespace with the names and member shapes of its
 * service hosting, binding and contract-attribute API, but their bodies do nothing. Open, Close
 * and Abort return at once, AddServiceEndpoint returns null, and constructors ignore their
 * arguments. Code written against these types therefore compiles and runs without opening any
 * endpoint. ServiceHost exposes a Description with empty collections, and the binding classes only
 * hold property values with defaults, which nothing here reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.ServiceModel
{
    public class ServiceHostBase
    {
        public ServiceDescription Description { get; } = new ServiceDescription();

        protected ServiceHostBase() { }

        public virtual void Open() { }
        public virtual void Open(TimeSpan timeout) { }
        public virtual void Close() { }
        public virtual void Close(TimeSpan timeout) { }
        public virtual void Abort() { }
    }

    public class ServiceHost : ServiceHostBase
    {
        public ServiceHost() { }
        public ServiceHost(Type serviceType, params Uri[] baseAddresses) { }
        public ServiceHost(object singletonInstance, params Uri[] baseAddresses) { }

        public virtual void AddDefaultEndpoints() { }
        /// <summary>
        /// Each overload returns null instead of an endpoint and adds nothing to
        /// Description.Endpoints.
        /// </summary>
        public virtual object AddServiceEndpoint(Type implementedContract, object binding, string address) => null;
        public virtual object AddServiceEndpoint(Type implementedContract, object binding, Uri address) => null;
        public virtual object AddServiceEndpoint(string implementedContract, object binding, string address) => null;
        public virtual object AddServiceEndpoint(string implementedContract, object binding, Uri address) => null;
    }

    public class ServiceDescription
    {
        public KeyedByTypeCollection<object> Behaviors { get; } = new KeyedByTypeCollection<object>();
        public Collection<object> Endpoints { get; } = new Collection<object>();
    }

    public class KeyedByTypeCollection<T> : Collection<T>
    {
    }

    /// <summary>
    /// The properties only store values, and nothing in these types reads them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceBehaviorAttribute : Attribute
    {
        public InstanceContextMode InstanceContextMode { get; set; }
        public ConcurrencyMode ConcurrencyMode { get; set; }
        public bool UseSynchronizationContext { get; set; }
        public bool IncludeExceptionDetailInFaults { get; set; }
    }

    public class NetTcpBinding
    {
        /// <summary>
        /// The defaults are 65536-byte message and buffer sizes, 10 connections, one-minute send,
        /// open and close timeouts, and a ten-minute receive timeout, all only stored.
        /// </summary>
        public long MaxReceivedMessageSize { get; set; } = 65536;
        public long MaxBufferSize { get; set; } = 65536;
        public int MaxConnections { get; set; } = 10;
        public TimeSpan SendTimeout { get; set; } = TimeSpan.FromMinutes(1);
        public TimeSpan ReceiveTimeout { get; set; } = TimeSpan.FromMinutes(10);
        public TimeSpan OpenTimeout { get; set; } = TimeSpan.FromMinutes(1);
        public TimeSpan CloseTimeout { get; set; } = TimeSpan.FromMinutes(1);

        public NetTcpBinding() { }
        public NetTcpBinding(string configurationName) { }
    }

    public class BasicHttpBinding
    {
        public long MaxReceivedMessageSize { get; set; } = 65536;

        public BasicHttpBinding() { }
        public BasicHttpBinding(string configurationName) { }
    }

    public class WSHttpBinding
    {
        public long MaxReceivedMessageSize { get; set; } = 65536;

        public WSHttpBinding() { }
        public WSHttpBinding(string configurationName) { }
    }

    public class EndpointAddress
    {
        /// <summary>
        /// Uri has the same fixed value for every instance, and the address passed to either
        /// constructor is not kept.
        /// </summary>
        public Uri Uri { get; } = new Uri("net.tcp://localhost:0/stub");

        public EndpointAddress(string uri) { }
        public EndpointAddress(Uri uri) { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class ServiceContractAttribute : Attribute
    {
        public string Name { get; set; }
        public string Namespace { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class OperationContractAttribute : Attribute
    {
        public bool IsOneWay { get; set; }
        public string Name { get; set; }
    }
}
