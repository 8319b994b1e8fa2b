using System;
using System.Runtime.Serialization;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein geplanter Task, wie ihn der Taskplaner an einen ITaskAusfuehrer übergibt.
    /// </summary>
    [DataContract]
    public class Task
    {
        [DataMember]
        public DateTime? task_letzteausfuehrung { get; set; }
    }
}
