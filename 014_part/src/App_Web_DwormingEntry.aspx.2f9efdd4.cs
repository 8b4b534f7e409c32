#pragma warning disable 1591

    
    
    /// <summary>
    /// DwormingEntry class.
    /// </summary>
    /// <remarks>
    /// Auto-generated class.
    /// </remarks>
    public partial class DwormingEntry : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
        /// <summary>
        /// Gets strongly typed application instance from Page.Context
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        protected global::ASP.global_asax ApplicationInstance {
            get {
                // The cast requires the running application object to be the class compiled from
                // Global.asax. Any other application type makes this throw InvalidCastException.
                return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        /// <summary>
        /// Gets strongly typed profile from Page.Context.Profile
        /// </summary>
        /// <remarks>
        /// Auto-generated method.
        /// </remarks>
        protected new global::System.Web.Profile.DefaultProfile Profile {
            get {
                // Throws InvalidCastException if the request profile is not a DefaultProfile.
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
    }

#pragma warning restore 1591
