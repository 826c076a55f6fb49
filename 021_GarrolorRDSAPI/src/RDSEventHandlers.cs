/*
 * Turns each chunk received from the RDS service into a call on a delegate the caller supplied.
 * Core's dispatch picks one of these handlers by chunk ID, or the default handler, and calls
 * Execute with three things: the decoded chunk header, the whole raw message, and the header size
 * as payload offset. The deserializing handlers build a fresh object, fill it from the bytes after
 * the header when there are any, and pass it on. The result handlers also turn Parameter2 into a
 * return code. Only DeserializationException is caught; it is reported through the shared internal
 * error delegate, tagged with the chunk ID.
 */
using System;

namespace Garrolor.RDS_API
{
    //=========================================================
    #region Default event hander

    class RdsDefaultEventHandler : IRdsEventHandler
    {
        /// <summary>
        /// May be null, in which case unexpected chunks are dropped silently.
        /// </summary>
        private readonly RdsUnexpectedEvent m;

        public RdsDefaultEventHandler(RdsUnexpectedEvent handler)
        {
            m = handler;
        }

        public void Execute(ref sRDSChunk chunk, ref byte[] data, int payloadOffset)
        {
            // For an error chunk, Parameter1 holds the ID of the request being answered, so the
            // text names that request. Core looks the handler up by that ID but passes the
            // original chunk, so ChunkID here can still be the error ID.
            string message = ( (chunk.ChunkID == eRDSChunkID.RDS_AUTOMGR_ERROR)
							? 	string.Format("Result for {0}", (eRDSChunkID)chunk.Parameter1)
							:   string.Format("{0}", chunk.ChunkID) );

            m?.Invoke(message);
        }
    }

    #endregion
    //=========================================================

    
    //=========================================================
    #region Event handlers 
    // Implementation notes :
    // a) in C#, lambdas can be converted into delegates that have the same parameter 
    // signatures and return type. Events are delegates.
	// b) A delegate is a type that represents references to methods with a particular 
	// parameter list and return type. 

	class ZSharpEventHandler
    {
        /// <summary>
        /// Holds the delegate value as it was at construction. Delegates are immutable, so handlers
        /// added later to the caller's field do not reach this handler despite the ref parameter.
        /// </summary>
        protected InternalErrorEvent mErrorEvent;

        public ZSharpEventHandler(ref InternalErrorEvent errorEvent)
        {
            mErrorEvent = errorEvent;
        }
    }

    class DeserializeEventHandler<T> : ZSharpEventHandler, IRdsEventHandler
        where T : IZSharpSerialization, new()
    {
        RdsDeserializeEvent<T> mEvent;

        public DeserializeEventHandler(ref RdsDeserializeEvent<T> rdsDeserializeEvent,
            ref InternalErrorEvent errorEvent)
            : base(ref errorEvent)
        {
            mEvent = rdsDeserializeEvent;
        }

        public void Execute(ref sRDSChunk chunk, ref byte[] data, int payloadOffset)
        {
            T instance = new T();
            try
            {
                // payloadOffset is the header size. When the message holds only the header,
                // deserialization is skipped and a default-constructed instance is still
                // delivered.
                if (payloadOffset < data.Length)
                {
                    instance.Deserialize(data, payloadOffset);
                }
                mEvent?.Invoke(instance);
            }
            catch (DeserializationException)
            {
                // The ID reported is the chunk's own ID, which for an error chunk is the error ID
                // rather than the request ID. Exceptions of any other type propagate to the
                // dispatcher.
                mErrorEvent?.Invoke(InternalError.DeserializationFailed, (int)chunk.ChunkID);
            }
        }
    }

    class DeserializeCollectionEventHandler<ManagedCollectionType, ManagedItemType> :
        ZSharpEventHandler, IRdsEventHandler
        where ManagedCollectionType : IZSharpSerialization, IGetData<ManagedItemType>, new()
    {
        RdsDeserializeCollectionEvent<ManagedItemType> mEvent;

        public DeserializeCollectionEventHandler(
            ref RdsDeserializeCollectionEvent<ManagedItemType> rdsDeserializeCollectionEvent,
            ref InternalErrorEvent errorEvent)
            : base(ref errorEvent)
        {
            mEvent = rdsDeserializeCollectionEvent;
        }

        public void Execute(ref sRDSChunk chunk, ref byte[] data, int payloadOffset)
        {
            ManagedCollectionType instance = new ManagedCollectionType();
            try
            {
                if (payloadOffset < data.Length)
                {
                    instance.Deserialize(data, payloadOffset);
                }
                // Reads the items through the interface so any collection type that meets the
                // constraints works.
                IGetData<ManagedItemType> collection = instance;
                mEvent?.Invoke(collection.GetData());
            }
            catch (DeserializationException)
            {
                mErrorEvent?.Invoke(InternalError.DeserializationFailed, (int)chunk.ChunkID);
            }
        }
    }

    class DeserializeResultEventHandler<T> : ZSharpEventHandler, IRdsEventHandler
        where T : IZSharpSerialization, new()
    {
        private RdsDeserializeResultEvent<T> mEvent;

        public DeserializeResultEventHandler(ref RdsDeserializeResultEvent<T> rdsDeserializeEvent, 
            ref InternalErrorEvent internalErrorEvent) : base(ref internalErrorEvent)
        {
            mEvent = rdsDeserializeEvent;
        }

        public void Execute(ref sRDSChunk chunk, ref byte[] data, int payloadOffset)
        {
            T instance = new T();
            try
            {
                if (payloadOffset < data.Length)
                {
                    instance.Deserialize(data, payloadOffset);
                }
                eRDSReturnCode code = eRDSReturnCode.RDS_RC_ERROR; // unknown return code
                // Any value that is not a named member keeps the RDS_RC_ERROR fallback. For
                // example, a Parameter2 that no member has still yields RDS_RC_ERROR, not an
                // undefined enum value.
                if (Enum.IsDefined(typeof(eRDSReturnCode), chunk.Parameter2))
                {
                    code = (eRDSReturnCode)chunk.Parameter2;
                }
                mEvent?.Invoke(code, instance);
            }
            catch (DeserializationException)
            {
                mErrorEvent?.Invoke(InternalError.DeserializationFailed, (int)chunk.ChunkID);
            }
        }
    }

    class DeserializeCollectionResultEventHandler<ManagedCollectionType, ManagedItemType> :
        ZSharpEventHandler, IRdsEventHandler
        where ManagedCollectionType : IZSharpSerialization, IGetData<ManagedItemType>, new()
    {
        RdsDeserializeCollectionResultEvent<ManagedItemType> mEvent;

        public DeserializeCollectionResultEventHandler(
            ref RdsDeserializeCollectionResultEvent<ManagedItemType> rdsDeserializeEvent,
            ref InternalErrorEvent internalErrorEvent)
            : base(ref internalErrorEvent)
        {
            mEvent = rdsDeserializeEvent;
        }

        public void Execute(ref sRDSChunk chunk, ref byte[] data, int payloadOffset)
        {
            ManagedCollectionType instance = new ManagedCollectionType();
            try
            {
                if (payloadOffset < data.Length)
                {
                    // Same rule as the other handlers: a header-only message still yields an empty
                    // collection, so the subscriber always gets a call.
                    instance.Deserialize(data, payloadOffset);
                }
                IGetData<ManagedItemType> collection = (IGetData<ManagedItemType>)instance;
                eRDSReturnCode code = eRDSReturnCode.RDS_RC_ERROR; // unknown return code, default value
                if (Enum.IsDefined(typeof(eRDSReturnCode), chunk.Parameter2))
                {
                    code = (eRDSReturnCode)chunk.Parameter2;
                }
                // The code and the items are delivered together, so a failed request can still
                // carry partial data.
                mEvent?.Invoke(code, collection.GetData());
            }
            catch (DeserializationException)
            {
                mErrorEvent?.Invoke(InternalError.DeserializationFailed, (int)chunk.ChunkID);
            }
        }
    }

    class SimpleResultEventHandler : IRdsEventHandler
    {
        private RdsSimpleResultEvent mEvent;

        public SimpleResultEventHandler(ref RdsSimpleResultEvent rdsSimpleEvent)
        {
            mEvent = rdsSimpleEvent;
        }
        /// <summary>
        /// Ignores the payload and reports only the return code, with the same fallback to
        /// RDS_RC_ERROR.
        /// </summary>
        public void Execute(ref sRDSChunk chunk, ref byte[] data, int payloadOffset)
        {
            // Deduce return code from chunk parameter int
            eRDSReturnCode code = eRDSReturnCode.RDS_RC_ERROR;
            if (Enum.IsDefined(typeof(eRDSReturnCode), chunk.Parameter2))
            {
                code = (eRDSReturnCode)chunk.Parameter2;
            }

            mEvent?.Invoke(code);
        }
    }

    class SimpleEventHandler : IRdsEventHandler
    {
        private RdsSimpleEvent mEvent;

        public SimpleEventHandler(ref RdsSimpleEvent rdsSimpleEvent)
        {
            mEvent = rdsSimpleEvent;
        }
        /// <summary>
        /// Signals only that the chunk arrived; the parameters and payload are not read.
        /// </summary>
        public void Execute(ref sRDSChunk chunk, ref byte[] data, int payloadOffset)
        {
            mEvent?.Invoke();
        }
    }

    class LambdaEventHandler : IRdsEventHandler
    {
        /// <summary>
        /// The int the function returns is discarded by Execute.
        /// </summary>
        private Func<sRDSChunk, byte[], int, int> mLambdaFunc;

        public LambdaEventHandler(Func<sRDSChunk, byte[], int, int> lambdaFunc)
        {
            mLambdaFunc = lambdaFunc;
        }
        public void Execute(ref sRDSChunk chunk, ref byte[] data, int payloadOffset)
        {
            // The chunk is passed by value here, so the lambda cannot change the caller's copy.
            mLambdaFunc(chunk, data, payloadOffset);
        }
    }

    class SimpleParamEventHandler<T> : IRdsEventHandler 
    {
        RdsSimpleParamEvent<T> Event;

        public SimpleParamEventHandler(ref RdsSimpleParamEvent<T> simpleParamEvent)
        {
            Event = simpleParamEvent;
        }

        public void Execute(ref sRDSChunk chunk, ref byte[] data, int payloadOffset)
        {
            // Parameter1 is converted to T through Convert.ChangeType. For example, with T as
            // bool, any nonzero value gives true. A type that cannot be converted throws
            // InvalidCastException, which is not caught here.
            Event?.Invoke((T)Convert.ChangeType(chunk.Parameter1, typeof(T)));
        }
    }
    #endregion
    //=========================================================

}
