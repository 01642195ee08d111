/*
 * Update stages in declaration order; None is 0 and so the default.
 */
namespace Ralbevio.AppLife.Update.Controller {
	internal enum UpdateStage {
		None,
		Downloading,
		Installing,
		Completed
	}
}
