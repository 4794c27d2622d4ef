// Stand-in for the commercial control suite's licensing (Infragistics.Win): its licence provider
// refuses every component in every context. No licence is issued, so UltraLicense is never made.
using System;
using System.ComponentModel;

namespace Infragistics.Win
{
    public class UltraLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (allowExceptions)
            {
                throw new LicenseException(type, instance);
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class UltraLicenseAttribute : Attribute
    {
        public UltraLicenseAttribute(string productName)
        {
        }
    }

    public abstract class UltraLicense : License
    {
    }

    public interface IUltraLicensedComponent
    {
        UltraLicense License { get; }
    }
}
