using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Reflection;

namespace Infragistics.Win.UltraWinChart
{
	public enum ScrollScaleEventType { Scroll, Scale }

	/// <summary>Where a tooltip may extend: the chart, its form, or the whole desktop.</summary>
	public enum TooltipOverflow { Chart, Container, Desktop }

	/// <summary>Calculates the interval before the next repetition from the time spent repeating.</summary>
	public interface ICalculateDelay
	{
		int GetDelay(double pElapsedMilliseconds);
	}

	/// <summary>Repeats a function while active, at intervals given by a delay class.</summary>
	public interface IRepeat
	{
		bool Repeating { get; set; }
		Delegate Function { get; set; }
		object[] Parameters { get; set; }
		ICalculateDelay DelayClass { get; set; }
	}

	/// <summary>
	/// Exponentially shrinking repeat interval: slow at first, then faster down to a floor.
	/// </summary>
	public class ExpDecay : ICalculateDelay
	{
		private double _Initial = 400;
		private double _Minimum = 40;
		private double _HalfLife = 600;

		public int GetDelay(double pElapsedMilliseconds)
		{
			double delay = _Initial * Math.Pow(0.5, pElapsedMilliseconds / _HalfLife);
			return (int)Math.Max(_Minimum, delay);
		}
	}

	/// <summary>
	/// Reads and writes properties by dotted path ("Axis.X.Labels.Visible") through reflection.
	/// </summary>
	public sealed class DVS
	{
		private DVS() {}

		private static object Dig(string pPath, object pTarget, out PropertyInfo pLast)
		{
			string[] names = pPath.Split('.');
			object current = pTarget;
			pLast = null;
			for (int i = 0; i < names.Length; i++)
			{
				pLast = current.GetType().GetProperty(names[i], BindingFlags.Public | BindingFlags.Instance);
				if (pLast == null)
					throw new ArgumentException(pPath);
				if (i < names.Length - 1)
					current = pLast.GetValue(current, null);
			}
			return current;
		}

		public static object DigAndGetProperty(string pPath, object pTarget)
		{
			PropertyInfo pi;
			object owner = Dig(pPath, pTarget, out pi);
			return pi.GetValue(owner, null);
		}

		/// <summary>Sets the property (converting a string value) and returns the previous value.</summary>
		public static object DigAndSetProperty(string pPath, object pTarget, object pValue)
		{
			PropertyInfo pi;
			object owner = Dig(pPath, pTarget, out pi);
			object old = pi.GetValue(owner, null);
			if (pValue is string && pi.PropertyType != typeof(string))
				pValue = TypeDescriptor.GetConverter(pi.PropertyType).ConvertFromInvariantString((string)pValue);
			pi.SetValue(owner, pValue, null);
			return old;
		}
	}

	/// <summary>
	/// Localized description read from the control's string resources.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		private bool loaded = false;

		public LocalizedDescriptionAttribute(string description) : base(description)
		{
		}

		public override string Description
		{
			get
			{
				if (!loaded)
				{
					loaded = true;
					string text = SR.GetString(base.Description);
					if (text != null)
						DescriptionValue = text;
				}
				return base.Description;
			}
		}
	}

	/// <summary>
	/// Design-time serializer of the chart: serializes it as its base control does.
	/// </summary>
	public class UltraChartCodeDomSerializer : CodeDomSerializer
	{
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer)manager.GetSerializer(typeof(System.Windows.Forms.UserControl), typeof(CodeDomSerializer));
		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			return GetBaseSerializer(manager).Deserialize(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			return GetBaseSerializer(manager).Serialize(manager, value);
		}
	}
}

namespace Infragistics.UltraChart.Resources.Editor
{
	// Design-time editors named by the chart's property attributes. The property grid edits the
	// values with the default editing (drop-down of the enum, expandable objects).
	public class AboutDialogEditor : UITypeEditor {}

	public class ChartTypeEditor : UITypeEditor {}

	public class View3DEditor : UITypeEditor {}
}

namespace Infragistics.UltraChart.Shared.Exceptions
{
	/// <summary>Thrown when a path given to the chart cannot be used.</summary>
	public class PathInvalidException : Exception
	{
		public PathInvalidException(string message) : base(message)
		{
		}
	}
}
