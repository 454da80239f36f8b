/*
 * Marker interface for the Java type com/alrarex/relinker/elf/Elf, naming IElfInvoker as its
 * wrapper.
 */
using System;
using Android.Runtime;

namespace Com.Alrarex.Relinker.Elf {

	[Register ("com/alrarex/relinker/elf/Elf", "", "Com.Alrarex.Relinker.Elf.IElfInvoker")]
	public interface IElf : IJavaObject {
	}
}
