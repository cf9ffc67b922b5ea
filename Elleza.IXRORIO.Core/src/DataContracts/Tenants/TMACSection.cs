/*
 * Pairs a section id with its section number text; the class is marked Serializable.
 */
using System;

namespace Elleza.IXRORIO.Core.DataContracts.Tenants
{
    [Serializable]
    public class TMACSection
    {
        public int TMACSectionId { get; set; }
        public string sectionNumber { get; set; }
    }
}
