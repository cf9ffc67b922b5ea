/*
 * Validates an equipment license request and throws a 400 WebFaultException carrying error code
 * 9999 and the same message key for every rejection.
 */
using Elleza.IXRORIO.Core.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel.Web;
using System.Web;

namespace Elleza.IXRORIO.Core
{
    public static class OnBoardingHelper
    {
        public static void ValidateEquipmentLicense(EquipmentLicense equipmentLevel)
        {
            if (equipmentLevel == null)
                throw new WebFaultException<ErrorData>(new ErrorData { ErrorCode = 9999, Message = "InvalidLicenseFormat.message" }, HttpStatusCode.BadRequest);

            // License names are compared case-sensitively, so "gold" is rejected.
            if (string.IsNullOrEmpty(equipmentLevel.License) || (
                equipmentLevel.License != "Bronze" &&
                equipmentLevel.License != "Silver" &&
                equipmentLevel.License != "Gold" &&
                equipmentLevel.License != "Platinum")
               )
                throw new WebFaultException<ErrorData>(new ErrorData { ErrorCode = 9999, Message = "InvalidLicenseFormat.message" }, HttpStatusCode.BadRequest);

            if (equipmentLevel.Features != null && equipmentLevel.Features.Count() > 0)
            {
                // Every listed feature must be one of these names; a null or empty feature list
                // passes.
                List<string> allowedFeature = new List<string> { "CGTechVericutPrecheck", "CGTechVericutStreaming", };
                List<string> invalidFeature = equipmentLevel.Features.Except(allowedFeature).ToList();

                if (invalidFeature != null && invalidFeature.Count > 0)
                    throw new WebFaultException<ErrorData>(new ErrorData { ErrorCode = 9999, Message = "InvalidLicenseFormat.message" }, HttpStatusCode.BadRequest);
            }
        }
    }
}
