/*
 * SQLite row for a PDF attached to an item through ItemId, with a name and URL. The Guid key is
 * created per instance and left out of JSON.
 */
using System;
using Newtonsoft.Json;
using SQLite;
using Galritro.App.Shared.Network;
using System.Net.Http;
using Galritro.App.Shared.Utility;

namespace Galritro.App.Shared.Model
{
    /*
     * A model for PDFs that are attached to an Item.
     */ 
    public class PdfFile
    {
        public PdfFile()
        {
            Id = Guid.NewGuid();
        }

        [JsonIgnore, PrimaryKey]
        public Guid Id { get; set; }
        [ForeignKey(typeof(Item))]
        public string ItemId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        
        /// <summary>
        /// Not a column, so this flag lives only on the in-memory object.
        /// </summary>
        [Ignore]
        public bool FileExists { get; set; }
    }
}
