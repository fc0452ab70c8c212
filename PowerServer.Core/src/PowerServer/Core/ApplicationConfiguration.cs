/*
 * Holds the settings of one application: a few scalar values, option groups for session, request
 * and transaction, and named cloud transaction settings.
 */
using System;
using System.Collections.Concurrent;

namespace PowerServer.Core
{
    public class ApplicationConfiguration
    {
        private int maxSPCache;
        private RunMode runMode;
        /// <summary>
        /// The option groups start as new instances, so reading them never returns null unless a
        /// setter assigns null.
        /// </summary>
        private SessionOptions session = new SessionOptions();
        private RequestOptions request = new RequestOptions();
        private TransactionOptions transaction = new TransactionOptions();
        /// <summary>
        /// Transaction names are looked up case-insensitively. A dictionary assigned through the
        /// setter keeps its own comparer instead.
        /// </summary>
        private ConcurrentDictionary<string, TransactionConfiguration> cloudTransactions = new ConcurrentDictionary<string, TransactionConfiguration>(StringComparer.OrdinalIgnoreCase);

        public int MaxSPCache 
        {
            get { return maxSPCache; }
            set { maxSPCache = value; }
        }

        public RunMode RunMode
        {
            get { return runMode; }
            set { runMode = value; }
        }
        public SessionOptions Session
        {
            get { return session; }
            set { session = value; }
        }

        public RequestOptions Request
        {
            get { return request; }
            set { request = value; }
        }

        public TransactionOptions Transaction
        {
            get { return transaction; }
            set { transaction = value; }
        }

        public ConcurrentDictionary<string, TransactionConfiguration> CloudTransactions
        {
            get { return cloudTransactions; }
            set { cloudTransactions = value; }
        }
    }
}
