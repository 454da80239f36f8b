/*
 * Tells the type manager how to map the Java class names of one package to managed type names, so
 * Java objects of those classes are wrapped in the matching managed types.
 */
using System;

using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (new[] {
				"com/alrarex/relinker/elf",
			}, new Converter<string, Type>[] {
				lookup_com_alrarex_relinker_elf_package,
			});
		}
		/// <summary>
		/// Returns null when the Java name has no entry. Otherwise it resolves the managed name
		/// through Type.GetType, which also returns null if the type cannot be loaded.
		/// </summary>
		static System.Type? Lookup (string[] mappings, string javaType)
		{
			var m = TypeManager.LookupTypeMapping (mappings, javaType);
			return m == null ? null : System.Type.GetType (m);
		}

		static string[]? package_com_alrarex_relinker_elf__mappings;
		
		static Type? lookup_com_alrarex_relinker_elf_package (string klass)
		{
			// The table is built on the first lookup and then reused. Each entry has the form
			// java/name:Managed.Name, with '$' marking a nested Java class.
			if (package_com_alrarex_relinker_elf__mappings == null) {
				package_com_alrarex_relinker_elf__mappings = new string[] {
					"com/alrarex/relinker/elf/Elf$DynamicStructure:Com.Alrarex.Relinker.Elf.ElfDynamicStructure",
					"com/alrarex/relinker/elf/Elf$Header:Com.Alrarex.Relinker.Elf.ElfHeader",
					"com/alrarex/relinker/elf/Elf$ProgramHeader:Com.Alrarex.Relinker.Elf.ElfProgramHeader",
					"com/alrarex/relinker/elf/Elf$SectionHeader:Com.Alrarex.Relinker.Elf.ElfSectionHeader",
				};
			}
			return Lookup (package_com_alrarex_relinker_elf__mappings, klass);
		}
	}
}
