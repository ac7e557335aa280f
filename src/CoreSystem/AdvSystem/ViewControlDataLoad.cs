namespace CoreSystem.AdvSystem
{
	/// <summary>
	/// A cut while XmlDecoder builds it; later cuts start from a copy of an earlier one.
	/// </summary>
	public class ViewControlDataLoad : ViewControlData
	{
		public ViewControlDataLoad() {
		}
		/// <summary>
		/// Deep copy; a null source gives a fresh cut.
		/// </summary>
		public ViewControlDataLoad(ViewControlDataLoad d) : base(d ?? new ViewControlDataLoad()) {
		}
		/// <summary>
		/// Jumps and labels belong to the cut that names them and are not inherited.
		/// </summary>
		public void clearJump() {
			jumplabel = string.Empty;
			jumpfile = string.Empty;
			jumpOtption = string.Empty;
			labelname = string.Empty;
		}
		/// <summary>
		/// Moves are one-shot: every image drops its pending moves.
		/// </summary>
		public void clearMove() {
			bgimage.ForEach(a => a.clearMove());
			mainimage.ForEach(a => a.clearMove());
			subimage.ForEach(a => a.clearMove());
			camrrapos.clearMove();
			bg3dimage.clearMove();
		}
		/// <summary>
		/// The cut as stored in the scenario file: a copy without an empty pre-event, and without a window where neither text nor choices show.
		/// </summary>
		public ViewControlData Optimization() {
			var d = new ViewControlData(this);
			if (string.IsNullOrEmpty(d.preEvent.func)) {
				d.preEvent = null;
			}
			if (!d.window_enable && !d.select_enable) {
				d.window = null;
			}
			return d;
		}
	}
}
