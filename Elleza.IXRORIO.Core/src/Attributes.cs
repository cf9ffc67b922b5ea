/*
 * Declares attributes that each store one constructor argument in a read-only property: a license
 * category, feature or status, a default DCI source, a minimum or maximum version, and a minimum
 * or maximum value. None of them applies AttributeUsage, so each takes the default usage of
 * Attribute: any target, one use per element, inherited. Versions and bounds are stored as
 * strings, so any code that reads them has to parse and compare them itself.
 */
using System;

namespace Elleza.IXRORIO.Core
{
    public class LicenseCategoryAttribute : Attribute
    {
        public LicenseEnums.LicenseCategory Category { get; }

        public LicenseCategoryAttribute(LicenseEnums.LicenseCategory p_category)
        {
            Category = p_category;
        }
    }

    public class LicenseFeatureAttribute : Attribute
    {
        public LicenseEnums.LicenseFeature Feature { get; }

        public LicenseFeatureAttribute(LicenseEnums.LicenseFeature p_feature)
        {
            Feature = p_feature;
        }
    }

    public class LicenseStatusAttribute : Attribute
    {
        public LicenseEnums.LicenseStatus Status { get; }

        public LicenseStatusAttribute(LicenseEnums.LicenseStatus p_status)
        {
            Status = p_status;
        }
    }

    public class DCISourceDefaultAttribute : Attribute
    {
        public DCISources DCISourceDefault { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public DCISourceDefaultAttribute(DCISources p_source)
        {
            DCISourceDefault = p_source;
        }
    }

    public class MaximumVersionAttribute : Attribute
    {
        public string Version { get; }
        public MaximumVersionAttribute(string p_version)
        {
            Version = p_version;
        }
    }

    public class MinimumVersionAttribute : Attribute
    {
        public string Version { get; }
        public MinimumVersionAttribute(string p_version)
        {
            Version = p_version;
        }
    }

    public class MinValueAttribute : Attribute
    {
        /// <summary>
        /// Held as text, so the attribute accepts any string, and nothing here checks that it
        /// parses as a number.
        /// </summary>
        public string Value { get; }

        public MinValueAttribute(string p_value)
        {
            Value = p_value;
        }
    }

    public class MaxValueAttribute : Attribute
    {
        public string Value { get; }

        public MaxValueAttribute(string p_value)
        {
            Value = p_value;
        }
    }
}
