/*
 * Holds an ontology object's on-screen rectangle, its centre and label, and draws the outlined box
 * with the label inside it using one brush.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Semantics.Base
{
	/// <summary>
	/// Визуальное отображение объекта онтологии
	/// </summary>
	internal class VisualObject
	{
		public object Object;
		//Список фактов, приведших к появлению этого объекта на поверхности
		public System.Collections.ArrayList SourceFact;
		public System.Drawing.Rectangle Rect;
		/// <summary>
		/// Computed only in the constructor, so it goes stale if Rect is reassigned.
		/// </summary>
		public System.Drawing.Point Center;
		public string Text;
		
		public VisualObject(object obj, System.Drawing.Rectangle rect)
		{
			Object = obj;
			Rect = rect;
			// Integer division truncates, e.g. Left 10 and Width 25 give X 22.
			Center.X = rect.Left + rect.Width/2;
			Center.Y = rect.Top + rect.Height/2;
		}
		
		public void DrawObject(Graphics graphics, Font drawFont, System.Drawing.SolidBrush drawBrush)
		{
			// The outline pen is built from the text brush, so the box and label share a colour.
			Pen p = new Pen(drawBrush);
			graphics.DrawRectangle(p, this.Rect);
			graphics.DrawString(this.Text,drawFont, drawBrush, this.Rect);								
		}
	}
}
