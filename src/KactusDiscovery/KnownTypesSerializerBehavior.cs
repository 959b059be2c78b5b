using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using System.Xml;

namespace KactusDiscovery
{
    /// <summary>
    /// Serializer behaviour that hands each operation's ServiceKnownType list (object[]) to its
    /// serializer.
    /// </summary>
    public class KnownTypesSerializerBehavior : DataContractSerializerOperationBehavior
    {
        IList<Type> operationKnownTypes;

        public KnownTypesSerializerBehavior(OperationDescription operation)
            : base(operation)
        {
            operationKnownTypes = operation.KnownTypes;
        }

        /// <summary>
        /// Replaces the serializer behaviour of every operation of the endpoint.
        /// </summary>
        public static void ApplyTo(ServiceEndpoint endpoint)
        {
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new KnownTypesSerializerBehavior(operation));
            }
        }

        // Mono's WCF never passes the operation's KnownTypes to the serializer of a synchronous operation.
        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return new DataContractSerializer(type, name, ns, operationKnownTypes);
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            return new DataContractSerializer(type, name, ns, operationKnownTypes);
        }
    }
}
