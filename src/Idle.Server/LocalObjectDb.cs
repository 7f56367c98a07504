/*
 * Keeps entities in memory keyed by id, each paired with the full name of its runtime type, and
 * persists the whole dictionary as one JSON string under the "database" prefs key. Load replaces
 * the in-memory map with the stored one and converts every value back into the type named beside
 * it. Save writes the current map back. AddEntity, ExistsEntity and GetEntity touch only the
 * in-memory map, so their changes reach prefs only after Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex;

namespace Idle.Server {
	public class LocalObjectDb : IDb {
		public class WrongEntityTypeException : Exception {
			public WrongEntityTypeException(Type currentType, Type typeAsked) : base("Entity has type " + currentType + " but type " + typeAsked + " was asked") {
			}
		}

		public class EntityNotFoundException : Exception {
			public EntityNotFoundException(string entityId) : base("Entity with id: " + entityId + " not found in DB") {
			}
		}

		public class EntityAlreadyExistsException : Exception {
			public EntityAlreadyExistsException(string entityId) : base("Entity with id: " + entityId + " already exists in DB") {
			}
		}

		/// <summary>
		/// Maps an id to a pair of type full name and value. The name is what lets Load rebuild
		/// typed values from generic JSON.
		/// </summary>
		private Dictionary<string, KeyValuePair<string, object>> objects;
		
		readonly IPrefs prefs;

		public LocalObjectDb(IPrefs prefs) {
			objects = new Dictionary<string, KeyValuePair<string, object>>();
			this.prefs = prefs;
		}

		public void Load() {
			Dictionary<string, KeyValuePair<string, object>> newDb;
			if (prefs.HasKey("database")) {
				var readObjects = prefs.GetString("database");
				newDb = Utils.DefaultJsonSerializer.FromJson<Dictionary<string, KeyValuePair<string, object>>>(readObjects);
			} else {
				newDb = new Dictionary<string, KeyValuePair<string, object>>();
			}
			
			// Keys are copied to a list first, so the loop can reassign entries of newDb while
			// walking over them.
			var allKeys = newDb.Keys.ToList();
			for (int index = 0; index < allKeys.Count; index++) {
				var tag = newDb[allKeys[index]];
				// A full name with no assembly qualifier is resolved only against the calling
				// assembly and mscorlib.
				var type = Type.GetType(tag.Key);
				var deserializedValue = Utils.DeserializeGeneralObject(tag.Value, type);
				var newKeyValue = new KeyValuePair<string, object>(tag.Key, deserializedValue);
				newDb[allKeys[index]] = newKeyValue;
			}

			objects = newDb;
		}

		public void AddEntity(string id, object obj, bool overwrite) {
			// Records the runtime type of obj, not its declared type. obj must be non-null for
			// GetType to work.
			var jsonObj = new KeyValuePair<string, object>(obj.GetType().FullName, obj);
			if (overwrite) {
				objects[id] = jsonObj; 
			} else {
				// With overwrite false, an id that is already present throws instead of replacing
				// the entry.
				if (ExistsEntity(id)) {
					throw new EntityAlreadyExistsException(id);
				}
			
				objects[id] = jsonObj;
			}
		}

		public void Save() {
			prefs.Save("database", Utils.DefaultJsonSerializer.ToJson(objects));
		}

		public bool ExistsEntity(string id) {
			return objects.ContainsKey(id);
		}

		public T GetEntity<T>(string id) where T : class {
			KeyValuePair<string, object> obj;
			T retValue;
			if (objects.TryGetValue(id, out obj)) {
				// as gives null when the stored value is not a T, and that case is reported as a
				// type mismatch.
				retValue = obj.Value as T;
				if (retValue == null) {
					throw new WrongEntityTypeException(obj.Value.GetType(), typeof(T));
				}
			} else {
				throw new EntityNotFoundException(id);
			}

			return retValue;
		}
		
		/// <summary>
		/// Removes only the persisted key and leaves the in-memory map as it is.
		/// </summary>
		void Clear() {
			prefs.DeleteKey("database");
		}
	}
}
