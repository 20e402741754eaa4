using System;
using System.Collections.Generic;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// Providers the necessities for running shells of other objects through the Scripting Engine Object
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ListShell<T> : CommandBase
    {
        /// <summary>
        /// Guards the check-then-add in the indexer so two threads cannot both create an entry for
        /// the same key.
        /// </summary>
        private object lockobj = new object();
        /// <summary>
        /// The dictionary containing the shell of the objects
        /// </summary>
        protected Dictionary<object, T> instanceDict = new Dictionary<object, T>();
        protected ListShell(DEState state) : base(state) { }

        protected abstract T NewInstance();
        protected abstract string NewInstanceMsg {get; }

        public T this[object key]
        {
            get
            {
                lock (lockobj)
                {
                    // Reading an unknown key creates and keeps a new instance, so a lookup never
                    // returns a missing value.
                    if (instanceDict.ContainsKey(key))
                    {
                        return instanceDict[key];
                    }
                    instanceDict.Add(key, NewInstance());
                    return instanceDict[key];
                }
            }
        }


    }
}
