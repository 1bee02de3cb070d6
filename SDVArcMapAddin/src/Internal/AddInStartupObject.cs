namespace SDVArcMapAddin.Internal
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;

    using ESRI.ArcGIS;
    using ESRI.ArcGIS.ADF.BaseClasses;
    using ESRI.ArcGIS.ADF.CATIDs;
    using ESRI.ArcGIS.Framework;
    using ESRI.ArcGIS.ArcMapUI;
    using ESRI.ArcGIS.Desktop.AddIns;
    using System.Collections.Generic;

    /// <summary>
    /// Contains methods that handle add-in activations/deactivations.
    /// </summary>
    [StartupObject]
    [DebuggerNonUserCode]
    public sealed class AddInStartupObject : AddInEntryPoint
    {
        /// <summary>
        /// The first instance to initialize; every later hook is recorded on it, not on the
        /// instance receiving it.
        /// </summary>
        private static AddInStartupObject _sAddInHostManager;
        private List<object> m_addinHooks;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public AddInStartupObject()
        {
        }

        /// <summary>
        /// Enables an add-in to configure itself when first loaded. Executes when the add-in is loaded. Initializes the add-in.
        /// </summary>
        /// <param name="hook">The instance containing the host's extensibility object.</param>
        /// <returns>
        /// true - Indicates initialization succeeded and the add-in will be loaded.<para />
        /// false - Indicates initialization failed. The add-in will not be loaded.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        protected override bool Initialize(object hook)
        {
            // Only the first instance reports success; later instances return false, so the host
            // loads the add-in once while their hooks are still kept.
            bool firstTimeInit = _sAddInHostManager == null;
            if (firstTimeInit)
            {
                _sAddInHostManager = this;
                m_addinHooks = new List<object>();
                m_addinHooks.Add(hook);
            }
            else if (!_sAddInHostManager.m_addinHooks.Contains(hook))
            {
                _sAddInHostManager.m_addinHooks.Add(hook);
            }

            return firstTimeInit;
        }

        /// <summary>
        /// Execute when the add-in is unloading. Cleans up the add-in.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        protected override void Shutdown()
        {
            // Clears the shared instance, so a later Initialize is treated as first-time again and
            // GetHook returns null meanwhile.
            _sAddInHostManager = null;
            m_addinHooks = null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        internal static T GetHook<T>() where T : class
        {
            // Returns the first stored hook of type T in arrival order, or null before
            // initialization or when none matches.
            if (_sAddInHostManager != null)
                foreach (object hook in _sAddInHostManager.m_addinHooks)
                    if (hook is T)
                        return hook as T;

            return null;
        }

        /// <summary>
        /// Accessor to the public methods of the startup object. For example, use this to access the startup
        /// object's GetHook() method.
        /// </summary>
        /// <returns>AddInStartupObject</returns>
        public static AddInStartupObject GetThis()
        {
            // Null until Initialize has run and again after Shutdown.
            return _sAddInHostManager;
        }
    }
}
