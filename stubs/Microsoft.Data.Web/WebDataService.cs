// Stand-in for Microsoft.Data.Web, the Astoria CTP server (not served): a data service is the HTTP
// handler of an ObjectContext's entity sets, in JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;

namespace Microsoft.Data.Web
{
    public enum ResourceContainerRights { None, All }

    public interface IWebDataServiceConfiguration
    {
        void SetResourceContainerAccessRule(string name, ResourceContainerRights rights);
    }

    public class WebDataService<T> : IHttpHandler, IWebDataServiceConfiguration where T : ObjectContext, new()
    {
        static Dictionary<string, ResourceContainerRights> rules;

        void IWebDataServiceConfiguration.SetResourceContainerAccessRule(string name, ResourceContainerRights rights) => rules[name] = rights;

        public bool IsReusable => false;

        public void ProcessRequest(HttpContext context)
        {
            if (rules == null)
            {
                rules = new Dictionary<string, ResourceContainerRights>();
                GetType().GetMethod("InitializeService")?.Invoke(null, new object[] { this });
            }
            var request = context.Request;
            var response = context.Response;
            // Only a set name with an optional key in parentheses is matched. A longer path, such
            // as a key followed by a navigation property, is one the real service follows, but
            // here it leaves the set name empty and gets 404.
            var path = Regex.Match(request.PathInfo, @"^/(\w+)(?:\((.+)\))?$");
            var set = typeof(T).GetProperty(path.Groups[1].Value);
            var rights = ResourceContainerRights.None;
            if (set != null && !rules.TryGetValue(set.Name, out rights)) rules.TryGetValue("*", out rights);
            if (set == null || rights == ResourceContainerRights.None)
            {
                response.StatusCode = set == null ? 404 : 403;
                return;
            }
            var type = set.PropertyType.GetGenericArguments()[0];
            var entity = Activator.CreateInstance(type);
            void Assign(string name, object value) => type.GetProperty(name).SetValue(entity, Convert.ChangeType(value, type.GetProperty(name).PropertyType));
            Dictionary<string, object> Scalars(object e) => type.GetProperties().Where(p => p.DeclaringType == type).ToDictionary(p => p.Name, p => p.GetValue(e));
            var json = new JavaScriptSerializer();
            response.ContentType = "application/json";
            using var db = new T();
            if (request.HttpMethod == "GET")
            {
                var orderby = request.QueryString["$orderby"];
                var entities = ((IEnumerable)set.GetValue(db)).Cast<object>();
                response.Write(json.Serialize((orderby == null ? entities : entities.OrderBy(e => type.GetProperty(orderby).GetValue(e))).Select(Scalars)));
                return;
            }
            if (request.HttpMethod != "DELETE")
                foreach (var value in json.Deserialize<Dictionary<string, object>>(new StreamReader(request.InputStream).ReadToEnd())) Assign(value.Key, value.Value);
            if (request.HttpMethod == "POST") db.AddObject(set.Name, entity);
            else
            {
                Assign(db.MetadataWorkspace.GetEntityContainer(db.DefaultContainerName, DataSpace.CSpace).BaseEntitySets[set.Name].ElementType.KeyMembers[0].Name, path.Groups[2].Value);
                db.AttachTo(set.Name, entity);
                if (request.HttpMethod == "DELETE") db.DeleteObject(entity);
                else db.ObjectStateManager.ChangeObjectState(entity, EntityState.Modified);
            }
            try
            {
                db.SaveChanges();
                response.StatusCode = request.HttpMethod == "POST" ? 201 : 204;
                if (response.StatusCode == 201) response.Write(json.Serialize(Scalars(entity)));
            }
            catch (OptimisticConcurrencyException)
            {
                response.StatusCode = 404;
            }
        }
    }
}
