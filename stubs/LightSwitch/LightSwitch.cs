// Stand-in for Microsoft LightSwitch (the host, not rebuilt): the interfaces that the XtraReports client calls,
// and small in-memory classes with which an application is put together: a client application whose data workspace
// holds named data services, each holding named entity sets whose saves go to a handler that plays the server.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using Microsoft.LightSwitch.Details;
using Microsoft.LightSwitch.Threading;

namespace Microsoft.LightSwitch.Threading {
    public interface IDispatcher {
        void BeginInvoke(Action action);
    }
    // Runs what it gets at once, on the calling thread.
    public class Dispatcher : IDispatcher {
        /// <summary>
        /// LightSwitch's own dispatchers queue the action and return before it runs; here the
        /// action has finished when BeginInvoke returns, and anything it throws comes out of
        /// BeginInvoke.
        /// </summary>
        public void BeginInvoke(Action action) {
            action();
        }
    }
    public static class Dispatchers {
        public static readonly IDispatcher Main = new Dispatcher();
    }
}

namespace Microsoft.LightSwitch.Details {
    public interface IProperty {
        string Name { get; }
        object Value { get; set; }
    }
    public interface IDetailsSet {
        IEnumerable<IProperty> All();
    }
    public interface IEntityDetails {
        IDetailsSet Properties { get; }
        IDispatcher Dispatcher { get; }
    }
    // The named properties of a data workspace, a data service or an entity.
    public class DetailsSet : IEntityDetails, IDetailsSet {
        readonly List<IProperty> properties = new List<IProperty>();
        public IDetailsSet Properties { get { return this; } }
        public IDispatcher Dispatcher { get { return Dispatchers.Main; } }
        public IEnumerable<IProperty> All() {
            return properties;
        }
        public void Add(string name, object value) {
            properties.Add(new Property { Name = name, Value = value });
        }
        class Property : IProperty {
            public string Name { get; set; }
            public object Value { get; set; }
        }
    }
}

namespace Microsoft.LightSwitch {
    public interface IObjectWithDetails {
        IEntityDetails Details { get; }
    }
    public interface IDataWorkspace : IObjectWithDetails {
    }
    public interface IDataService : IObjectWithDetails {
        void SaveChanges();
    }
    public interface IEntitySet {
        IEntityObject AddNew();
    }
    public interface IEntityObject : IObjectWithDetails {
    }

    public class DataWorkspace : IDataWorkspace {
        readonly DetailsSet details = new DetailsSet();
        public IEntityDetails Details { get { return details; } }
        public DataWorkspace AddDataService(string name, IDataService dataService) {
            details.Add(name, dataService);
            return this;
        }
    }
    // SaveChanges hands each entity added since the last save to the server, which may change its fields;
    // what the server throws comes out of SaveChanges, and the entities not saved stay pending until deleted.
    public class DataService : IDataService {
        readonly DetailsSet details = new DetailsSet();
        readonly List<IEntityObject> added = new List<IEntityObject>();
        readonly Action<IEntityObject> server;
        public DataService(Action<IEntityObject> server) {
            this.server = server;
        }
        public IEntityDetails Details { get { return details; } }
        public DataService AddEntitySet(string name, params string[] fieldNames) {
            details.Add(name, new EntitySet(this, fieldNames));
            return this;
        }
        /// <summary>
        /// LightSwitch's SaveChanges sends all of a data service's pending changes to the server as
        /// one change set, including edits and deletions; here only added entities go, each to the
        /// handler in turn, so when one throws, those before it are already saved.
        /// </summary>
        public void SaveChanges() {
            foreach(IEntityObject entity in added.ToArray()) {
                server(entity);
                added.Remove(entity);
            }
        }
        class EntitySet : IEntitySet {
            readonly DataService dataService;
            readonly string[] fieldNames;
            readonly List<Entity> entities = new List<Entity>();
            public EntitySet(DataService dataService, string[] fieldNames) {
                this.dataService = dataService;
                this.fieldNames = fieldNames;
            }
            public IEntityObject AddNew() {
                var entity = new Entity(fieldNames, e => { entities.Remove(e); dataService.added.Remove(e); });
                entities.Add(entity);
                dataService.added.Add(entity);
                return entity;
            }
        }
    }
    // An entity whose fields are read and written through dynamic.
    public class Entity : DynamicObject, IEntityObject {
        readonly DetailsSet details = new DetailsSet();
        readonly Action<Entity> delete;
        public Entity(string[] fieldNames, Action<Entity> delete) {
            this.delete = delete;
            foreach(string name in fieldNames)
                details.Add(name, null);
        }
        public IEntityDetails Details { get { return details; } }
        public void Delete() {
            delete(this);
        }
        public override bool TryGetMember(GetMemberBinder binder, out object result) {
            IProperty field = Field(binder.Name);
            result = field == null ? null : field.Value;
            return field != null;
        }
        public override bool TrySetMember(SetMemberBinder binder, object value) {
            IProperty field = Field(binder.Name);
            if(field != null)
                field.Value = value;
            return field != null;
        }
        IProperty Field(string name) {
            return details.All().FirstOrDefault(p => p.Name == name);
        }
    }
}

namespace Microsoft.LightSwitch.Framework.Client {
    public interface IClientApplication {
        IDataWorkspace CreateDataWorkspace();
    }
    public class ClientApplication : IClientApplication {
        readonly Func<IDataWorkspace> createDataWorkspace;
        public ClientApplication(Func<IDataWorkspace> createDataWorkspace) {
            this.createDataWorkspace = createDataWorkspace;
        }
        public IDataWorkspace CreateDataWorkspace() {
            return createDataWorkspace();
        }
    }
    public static class ClientApplicationProvider {
        public static IClientApplication Current { get; set; }
    }
}

namespace Microsoft.LightSwitch.BaseServices.ResourceService {
    public interface IResourceProvider {
        object GetResource(string resourceId, CultureInfo cultureInfo);
    }
    [AttributeUsage(AttributeTargets.Class)]
    public class ResourceProviderAttribute : Attribute {
        public ResourceProviderAttribute(string resourceId) {
        }
    }
}
