// Stand-in for Microsoft.Data.WebClient, the Astoria CTP client (not served): queries and changes
// over HTTP, in the JSON of stubs/Microsoft.Data.Web.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Microsoft.Data.WebClient
{
    public enum MergeOption { AppendOnly, OverwriteChanges }

    public class KeyAttribute : Attribute { }

    public class WebDataQuery<T> : IEnumerable<T>
    {
        readonly string uri;

        internal WebDataQuery(string uri) => this.uri = uri;

        public IEnumerator<T> GetEnumerator()
        {
            using var web = new System.Net.WebClient();
            return new JavaScriptSerializer().Deserialize<List<T>>(web.DownloadString(uri)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WebDataContext
    {
        readonly string baseUri;
        readonly Dictionary<object, string[]> entities = new Dictionary<object, string[]>();

        public WebDataContext(string uriString) => baseUri = uriString.TrimEnd('/') + "/";

        public WebDataContext(Uri baseUri) : this(baseUri.ToString()) { }

        /// <summary>
        /// This is stored but never read in this stub, and queries here track no entities, while
        /// the real context uses the option to merge query results into the entities it tracks.
        /// </summary>
        public MergeOption MergeOption { get; set; }

        public WebDataQuery<T> CreateQuery<T>(string entitySetName) => new WebDataQuery<T>(baseUri + entitySetName.TrimStart('/'));

        public void AddObject(string entitySetName, object entity) => entities[entity] = new[] { entitySetName, "POST" };

        public void AttachObject(string entitySetName, object entity) => entities[entity] = new[] { entitySetName, null };

        public void UpdateObject(object entity) => entities[entity][1] = "PUT";

        public void DeleteObject(object entity) => entities[entity][1] = "DELETE";

        public void SaveChanges()
        {
            foreach (var change in entities.Where(e => e.Value[1] != null))
            {
                var key = change.Value[1] == "POST" ? "" : $"({change.Key.GetType().GetProperties().Single(p => p.IsDefined(typeof(KeyAttribute), false)).GetValue(change.Key)})";
                using var web = new System.Net.WebClient();
                web.UploadString(baseUri + change.Value[0] + key, change.Value[1], change.Value[1] == "DELETE" ? "" : new JavaScriptSerializer().Serialize(change.Key));
                change.Value[1] = null;
            }
        }
    }
}
