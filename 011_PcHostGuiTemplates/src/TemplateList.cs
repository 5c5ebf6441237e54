using System;
using System.Collections;


/*
 * Small little class to handle automatic updating of a template list. Inherets from
 * CollectionBase (which inherets from everything else including IList), but adds a couple
 * things. First, this overrides all the methods that would normally update the internal
 * structure to also raise an event (Changed). Second, it creates an indexer property (this
 * operator) so these structures can be accessed with [] rather than with List[]. Hense,
 * instead of templates.List[i] is can be templates[i].
 * 
 * Since this is inheriting from CollectionBase, we don't have to remember to implement all
 * the important methods and notifying methods, just the ones that don't already exist.
 */

namespace PcHostGui.Templates
{    
    /// <summary>A simple extension of CollectionBase, this class fires off an event whenever
    /// anything in the CollectionBase is changed. This is important for automatic refreshing
    /// of combo/list boxes bound to the data structure. It also inheretits from CollectionBase and
    /// adds an indexer so it can be accessed directly: i.e. templates[i] instead of tempaltes.List[i].</summary>
    public class TemplateList : System.Collections.CollectionBase
    {
        /// <summary>Indexer (i.e. foo = templateList[i]).</summary>
        public Template this[int pIdx] { get { return (Template)List[pIdx]; } set { List[pIdx] = value; } }
        
        /// <summary>Notification that something changed the list.</summary>
        public event EventHandler Changed;


        /// <summary>Constructor.</summary>
        public TemplateList() { }


        /// <summary>Add a new template to the list.</summary>
        /// <param name="pTemplate">The template.</param>
        public void Add(Template pTemplate) { List.Add(pTemplate); }

        /// <summary>Insert a new template in to the list.</summary>
        /// <param name="pIdx">Where to insert it.</param>
        /// <param name="pTemplate">The template to insert.</param>
        public void Insert(int pIdx, Template pTemplate) { List.Insert(pIdx, pTemplate); }

        /// <summary>Remove a template from the list.</summary>
        /// <param name="pTemplate">The template to remove.</param>
        public void Remove(Template pTemplate) { List.Remove(pTemplate); }

        /// <summary>Get the list of all the templates as an array.</summary>
        /// <returns>The list.</returns>
        public Template[] ToArray() { Template[] arr = new Template[List.Count]; for (int i = 0; i < List.Count; i++) { arr[i] = (Template)List[i]; } return arr; }


        /// <summary>Overrides superclass method to update all users of changes to the list.</summary>
        protected override void OnClearComplete() { OnChanged(); }
        /// <summary>Overrides superclass method to update all users of changes to the list.</summary>
        protected override void OnInsertComplete(int pIdx, object pVal) { OnChanged(); }
        /// <summary>Overrides superclass method to update all users of changes to the list.</summary>
        protected override void OnRemoveComplete(int pIdx, object pVal) { OnChanged(); }
        /// <summary>Overrides superclass method to update all users of changes to the list.</summary>
        protected override void OnSetComplete(int pIdx, object pOld, object pNew) { OnChanged(); }

        /// <summary>Fire off notifications. Called when anything about this changes.</summary>
        private void OnChanged() { if (null != Changed) { Changed(this, EventArgs.Empty); } }
    }
}
