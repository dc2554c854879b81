/*
 * Registers the package with the Coded UI extension loader through the assembly attribute. When
 * the loader asks for a UITestActionFilter service, it hands out the package's one AXActionFilter.
 */
using System;
using Microsoft.VisualStudio.TestTools.UITest.Extension;

[assembly: UITestExtensionPackage("AXExtension", typeof(AXExtension.AXExtension))]

namespace AXExtension
{
    class AXExtension : UITestExtensionPackage
    {
        /// <summary>
        /// Created once per package instance, so repeated GetService calls return the same filter
        /// object.
        /// </summary>
        AXActionFilter actionFilter = new AXActionFilter();

        public override string PackageDescription
        {
            get
            {
                return "Fixes a wide array of difficulties CUITs have when interacting with the AX UI.";
            }
        }

        public override string PackageName
        {
            get
            {
                return "AX Extension";
            }
        }

        public override string PackageVendor
        {
            get
            {
                return "Microsoft Corporation";
            }
        }

        public override Version PackageVersion
        {
            get
            {
                return new Version(1, 0);
            }
        }

        public override Version VSVersion
        {
            get
            {
                return new Version(13, 0);
            }
        }

        public override void Dispose()
        {
            // No-op
        }

        public override object GetService(Type serviceType)
        {
            if(serviceType == typeof(UITestActionFilter))
            {
                return this.actionFilter;
            }
            // Any other requested service type gets null, so this package offers only the action
            // filter.
            return null;
        }
    }
}
