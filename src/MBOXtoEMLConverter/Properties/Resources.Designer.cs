using System.Diagnostics;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Resources;
using System.Globalization;
using System.Runtime.CompilerServices;


namespace MBOXtoEMLConverter.Properties {
    /// <summary>
    ///   Да се използва за търсене на локализирани низове и т.н.
    /// </summary>
    // Този клас е автоматично генериран от StronglyTypedResourceBuilder
    // клас чрез инструмент като ResGen или Visual Studio.
    // За да добавите или отстраните член, редактирайте вашия .ResX файл след това стартирайте ResGen
    // отново или престроявайте своя VS проект.
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    [CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        internal Resources() {
        }

        /// <summary>
        ///   Връща кеширания обект ResourceManager, използван от този клас.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MBOXtoEMLConverter.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Презаписва текущото CurrentUICulture свойство за текущата thread за всички
        ///   извиквания на ресурсите, използващи този силно зададен клас.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get {
                return resourceCulture;
            }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set {
                resourceCulture = value;
            }
        }
    }
}
