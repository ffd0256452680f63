/*
 * Wraps the utility interface pointer and turns a native asynchronous call handle into a Task.
 * WaitForAPICall runs on a thread-pool thread. It polls first for completion and then for the
 * result buffer every 10 ms, and throws APICallFailedException when the native side reports a
 * failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Threading;

namespace SteamTest.SteamAPI
{
	public class SteamUtils : ISteamUtils
	{
		readonly IntPtr instance;

		public SteamUtils(IntPtr instance)
		{
			this.instance = instance;
		}

		public bool IsAPICallCompleted(ulong hSteamAPICall, out bool pbFailed)
		{
			return NativeEntrypoints.SteamAPI_ISteamUtils_IsAPICallCompleted(instance, hSteamAPICall, out pbFailed);
		}

		public ESteamAPICallFailure GetAPICallFailureReason(ulong hSteamAPICall)
		{
			return (ESteamAPICallFailure)NativeEntrypoints.SteamAPI_ISteamUtils_GetAPICallFailureReason(instance, hSteamAPICall);
		}

		public bool GetAPICallResult(ulong hSteamAPICall, IntPtr pCallback, int cubCallback, int iCallbackExpected, out bool pbFailed)
		{
			return NativeEntrypoints.SteamAPI_ISteamUtils_GetAPICallResult(instance, hSteamAPICall, pCallback, cubCallback, iCallbackExpected, out pbFailed);
		}

		/// <summary>
		/// Pass a default struct: polling continues only while HasResult is false, so a struct that
		/// already has a result is returned as given once the call completes.
		/// </summary>
		public Task<T> WaitForAPICall<T>(ulong apiCall, T result) where T : struct, IResult
		{
			return Task.Run<T>(() =>
			{
				bool failure;

				while (!IsAPICallCompleted(apiCall, out failure))
					Thread.Sleep(10);

				if (failure)
					throw new APICallFailedException(GetAPICallFailureReason(apiCall));

				var resultId = ResultIdAttribute.GetResultId<T>();
				if (resultId == -1)
					throw new APICallFailedException(ESteamAPICallFailure.k_ESteamAPICallFailureMismatchedCallback);

				// The unmanaged buffer matches the marshalled size of T and is freed in finally,
				// whether the loop returns or throws.
				var size = Marshal.SizeOf(result.GetType());
				var ptr = Marshal.AllocHGlobal(size);

				try
				{
					Marshal.StructureToPtr(result, ptr, false);

					while (!result.HasResult())
					{
						// A false return and a failure flag both end the wait with the native
						// failure reason.
						if (!GetAPICallResult(apiCall, ptr, size, resultId, out failure) || failure)
						{
							throw new APICallFailedException(GetAPICallFailureReason(apiCall));
						}

						result = Marshal.PtrToStructure<T>(ptr);

						Thread.Sleep(10);
					}
				}
				finally
				{
					Marshal.FreeHGlobal(ptr);
				}

				return result;
			});
		}
	}

	public class APICallFailedException : Exception
	{
		public APICallFailedException(ESteamAPICallFailure failure)
			: base(failure.ToString())
		{
			ErrorCode = failure;
		}

		public ESteamAPICallFailure ErrorCode { get; set; }
	}
}
