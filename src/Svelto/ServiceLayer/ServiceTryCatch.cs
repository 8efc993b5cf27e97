/*
 * Runs request, then success if nothing threw; otherwise hands the exception to fail, when given.
 */
using System;

namespace Svelto.ServiceLayer {

	public static class ServiceTryCatch {
		public static void TryCatch(this Object service, Action request, Action success, Action<Exception> fail) {
			try {
				request();
			} catch (Exception e) {
				if (fail != null)
					fail(e);
				return;
			}
			success ();
		}
	}
}
