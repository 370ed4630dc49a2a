using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SmsPress.Tests
{
	/// <summary>
	/// Drives the program's forms as a user would: their own fields and handlers, and the message
	/// boxes and dialogs they open, read and answered while they are shown.
	/// </summary>
	public static class Ui
	{
		private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		public static T Field<T>(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, Members);
				if (field != null)
				{
					return (T)field.GetValue(target);
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}

		/// <summary>
		/// Calls a handler or method of the form or control with the arguments given; without
		/// them an event handler gets (null, EventArgs.Empty).
		/// </summary>
		public static object Call(object target, string name, params object[] arguments)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, Members | BindingFlags.DeclaredOnly);
				if (method != null)
				{
					object[] args = arguments.Length > 0 || method.GetParameters().Length != 2 ? arguments : new object[] { null, EventArgs.Empty };
					try
					{
						return method.Invoke(target, args);
					}
					catch (TargetInvocationException exception)
					{
						throw exception.InnerException;
					}
				}
			}
			throw new MissingMethodException(target.GetType().Name, name);
		}

		/// <summary>
		/// Runs the action, answering every message box it shows with the first of the buttons
		/// given that the box has; returns the boxes' texts.
		/// </summary>
		public static List<string> Answering(string[] buttons, Action action)
		{
			List<string> texts = new List<string>();
			WhileShown(action, form =>
			{
				if (form.GetType().Name != "MessageBoxForm")
				{
					return false;
				}
				texts.Add(Field<string>(form, "msgbox_text"));
				Button[] boxButtons = Field<Button[]>(form, "buttons").Where(b => b != null).ToArray();
				string answer = buttons.First(text => boxButtons.Any(b => b.Text.Replace("&", "") == text));
				boxButtons.First(b => b.Text.Replace("&", "") == answer).PerformClick();
				return true;
			});
			return texts;
		}

		public static List<string> Answering(string button, Action action)
		{
			return Answering(new[] { button }, action);
		}

		/// <summary>
		/// Runs the action while a timer hands each newly shown form to the handler, which returns
		/// whether it dealt with it.
		/// </summary>
		public static void WhileShown(Action action, Func<Form, bool> handler)
		{
			HashSet<Form> handled = new HashSet<Form>();
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += (sender, e) =>
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (form.Visible && form.Modal && !handled.Contains(form) && handler(form))
					{
						handled.Add(form);
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
		}
	}
}
