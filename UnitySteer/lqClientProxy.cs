using UnityEngine;
using System.Collections;

namespace UnitySteer
{
    /// <summary>
    /// Proxy for the client objects to be stored in a location quantized database.
    /// Has references to properties that are used by the database for operation
    /// and storage.
    /// </summary>
    public class lqClientProxy
    {
        /// <summary>
        /// The bin this rance is in. Within a bin the ranges are stored in a doubly
        /// linked list.
        /// </summary>
        public lqBin bin;

        /// <summary>
        /// The object that this ProximityClient represents.
        /// </summary>
        public object clientObject;

        /// <summary>
        /// Coordinates held by the proxy itself; they start at zero and are separate from wherever
        /// the client object actually is.
        /// </summary>
        public float x;
        public float y;
        public float z;

        /// <summary>
        /// Initialize a new ProximityClient instance to represents the given
        /// object in the given proximity database.
        /// </summary>
        /// <param name="tClientObject">The object that will
        ///  represented in the proximity database</param>
        public lqClientProxy(object tClientObject)
        {
            clientObject = tClientObject;
            x = 0;
            y = 0;
            z = 0;
        }
    }

    /// <summary>
    /// A bin pairs the centre point of its cell with an untyped list of clients, and the list
    /// starts empty.
    /// </summary>
    public class lqBin
    {
        public ArrayList clientList;
        public Vector3 center;

        public lqBin(Vector3 binCenter)
        {
            clientList = new ArrayList();
            center = binCenter;
        }
    }
}
