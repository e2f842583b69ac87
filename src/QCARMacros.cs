/*
 * Holds the platform native library name as a compile-time string constant.
 */
using UnityEngine;

struct QCARMacros
{
	public const string PLATFORM_DLL = "QCARWrapper";
}
