/*
 * Base for server action requests; subclasses override CustomCreateResponse to build their own
 * response, and an EmptyResponse is the default.
 */
namespace Idle.Server {
	public class ActionRequest {
		public int Number;

		public bool SaveDb;

		public ActionRequest() {
		}

		public ActionResponse CreateResponse(object data) {
			return CustomCreateResponse(data);
		}

		protected virtual ActionResponse CustomCreateResponse(object data) {
			return new EmptyResponse();
		}
	}
}
