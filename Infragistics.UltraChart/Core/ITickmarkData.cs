/*
 * Receives tick-interval settings, either as an interval count or as an item width fitted into a
 * total width.
 */
namespace Infragistics.UltraChart.Core
{

	public interface ITickmarkData 
	{
		void IntervalCountWindow(int n);
		void IntervalCountTotal(int n);
		void IntervalFit(double totalWidth, double itemWidth);
	}
}
