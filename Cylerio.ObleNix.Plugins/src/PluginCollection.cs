/*
 * Keeps IPlugin objects in a CollectionBase list, so callers can add, find, remove and index
 * plugins by type rather than as plain objects.
 */
using System;
using System.Collections;


namespace Cylerio.ObleNix.Plugins {
    [Serializable]
    public class PluginCollection : CollectionBase {

		public PluginCollection() {
		}

        public IPlugin this[int Index] {
			get {
				return (IPlugin) this.List[Index];
			}
		}

		/// <summary>
		/// Adds a new plugin into the collection
		/// </summary>
		/// 
		public void Add(IPlugin plugin) {
			this.List.Add(plugin);
		}

		/// <summary>
		/// Returns -1 when the plugin is not in the list.
		/// </summary>
		public int IndexOf(IPlugin plugin) {
			return this.List.IndexOf(plugin);
		}


		public void Remove(IPlugin plugin) {
			// CollectionBase throws ArgumentException here if the plugin is not in the list.
			this.List.Remove(plugin);			
		}		
	}
}
