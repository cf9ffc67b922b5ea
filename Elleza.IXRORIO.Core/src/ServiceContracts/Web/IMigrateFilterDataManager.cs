/*
 * Declares steps to load, process, check and migrate web filter data; processing maps one untyped
 * list of user filters to another.
 */
using System.Collections;
using System.Collections.Generic;
using Elleza.IXRORIO.Core.DataContracts.Generic.Web.WebReporting;

namespace Elleza.IXRORIO.Core.ServiceContracts.Web
{
   public  interface IMigrateFilterDataManager
    {
        void GetDataToMigrate();


        IList ProcessWebFilterToMigrate(IList p_userFilter);

         bool HasDataToMigrate();

         bool MigrateData();

    }
}
