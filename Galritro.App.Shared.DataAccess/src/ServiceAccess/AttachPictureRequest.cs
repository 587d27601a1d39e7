/*
 * Request body pairing an object part id with picture data.
 */
namespace Galritro.App.Shared.DataAccess.ServiceAccess {
	public class AttachPictureRequest {
		public AttachPictureRequest () {
		}

		public string ObjectPartId { get; set; }
		public string PictureData { get; set; }
	}
}
