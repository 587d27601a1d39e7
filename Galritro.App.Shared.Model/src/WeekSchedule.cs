/*
 * Week schedule row keyed by an internal Guid created per instance, alongside an external id, a
 * start and end date, and a sync timestamp. The list of day schedules is not a column and exists
 * only in memory.
 */
using System;
using System.Collections.Generic;
using Galritro.App.Shared.Utility;
using Galritro.App.Shared.Network;
using SQLite;
using System.Net.Http;

namespace Galritro.App.Shared.Model
{
    public class WeekSchedule
    {
        public WeekSchedule()
        {
            this.InternalId = Guid.NewGuid();
        }

        [PrimaryKey]
        public Guid InternalId { get; set; }
        public string ExternalId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime SyncTimestamp { get; set; }

        [Ignore]
        public List<DaySchedule> DaySchedules { get; set; }
    }
}
