using System;
using System.Data.Objects.DataClasses;

[assembly: EdmSchemaAttribute()]

namespace VideoClub.Web
{
    public partial class VideoEntities
    {
        // Mono's System.Data.Entity lacks its schema (.xsd) resources; EntityFramework.dll holds them under the same names.
        static VideoEntities()
        {
            AppDomain.CurrentDomain.ResourceResolve += (sender, args) => typeof(System.Data.Entity.DbContext).Assembly;
        }
    }
}
