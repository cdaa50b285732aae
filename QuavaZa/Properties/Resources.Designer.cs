using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.CodeDom.Compiler;

namespace QuavaZa.Properties {
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode()]
    [CompilerGenerated()]
    internal class Resources {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Resources() {
        }
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("QuavaZa.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return resourceCulture;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set {
                resourceCulture = value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource01()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(14886), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource02()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(14924), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource03()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(14934), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource04()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(14950), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource05()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(14970), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource06()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(15002), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource07()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(15022), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource08()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(15048), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource09()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(15080), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource10()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(15116), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource11()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(15152), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource12()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(15182), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Bitmap BitmapResource13()
        {
            object obj = ResourceManager.GetObject(StringResolver.Resolve(15192), resourceCulture);
            return (System.Drawing.Bitmap)obj;
        }
        /// <summary>Placeholder of the sign-in form's QR panel: blank, the art is not in the project.</summary>
        internal static System.Drawing.Bitmap MirlAAuTPs()
        {
            return new System.Drawing.Bitmap(171, 171);
        }
    }
}
