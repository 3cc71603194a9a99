/*
 * Persisted record of one execution-log entry, linked to its session and user, with Id and
 * identity equality inherited from Entity.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Brimerel.MIP.Platform.Domain.Models;

namespace Brimerel.MIP.Platform.Domain
{
    public class ExecutionLog : Entity
    {
        /// <summary>
        /// Session and User are virtual navigation properties, while Severity and MessageType are
        /// kept as plain integers.
        /// </summary>
        public virtual Session Session { get; set; }

        public virtual User User { get; set; }

        public DateTime EntryTime { get; set; }

        public int Severity { get; set; }

        public int MessageType { get; set; }

        public bool IsControlStep { get; set; }

        public Guid StepId { get; set; }

        public String Message { get; set; }

        public String Event { get; set; }

        public String Info { get; set; }

        public String TimeStamp { get; set; }
    }
}
