/*
 * Exception types of the IXROREL.BERT2 namespace. Only ConfigurationException can carry a message;
 * the others have just the implicit parameterless constructor, so their Message is the runtime's
 * default text.
 */
using System;

namespace IXROREL.BERT2
{
    public class BertAcquisitionManagerException : Exception
    {
    }

    public class ConfigurationException : Exception
    {
        public ConfigurationException()
        {
        }

        /// <summary>
        /// message names the operation that failed, e.g. "apply phase modulation amplitude".
        /// </summary>
        public ConfigurationException(string message) : base(message)
        {
        }
    }

    public class MonitorException : Exception
    {
    }

    public class BERException : Exception
    {
    }

    public class ErrorInsertionException : Exception
    {
    }

    public class TXEmulationException : Exception
    {
    }

    public class TXOptimizationException : Exception
    {
    }

    /// <summary>
    /// Derives from ConfigurationException, so a handler for ConfigurationException also catches
    /// it.
    /// </summary>
    public class TransceiverException : ConfigurationException
    {
    }
}
