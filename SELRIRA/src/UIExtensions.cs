/*
 * Depth-first searches of a WPF visual tree. FindChildren lazily yields every descendant of type T
 * in pre-order, and GetChildOfType returns the first match or null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SELRIRA
{
	public static class UIExtensions
	{
		public static IEnumerable<T> FindChildren<T>(this DependencyObject parent) where T : DependencyObject
		{
			if (parent == null) yield break;

			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
			{
				var ithChild = VisualTreeHelper.GetChild(parent, i);
				if (ithChild == null) continue;

				if (ithChild is T) yield return ithChild as T;

				foreach (var childOfChild in ithChild.FindChildren<T>())
					yield return childOfChild;
			}
		}

		public static T GetChildOfType<T>(this DependencyObject depObj) where T : DependencyObject
		{
			if (depObj == null) return null;

			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
			{
				var child = VisualTreeHelper.GetChild(depObj, i);

				// A child is checked itself before its subtree, and later siblings are searched
				// only if that subtree has no match.
				var result = (child as T) ?? GetChildOfType<T>(child);
				if (result != null) return result;
			}
			return null;
		}
	}
}
