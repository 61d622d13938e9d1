// Stand-in for Rewired controller templates, written from the game's calls.
using System;
using System.Collections.Generic;

namespace Rewired
{
	public interface IControllerTemplate
	{
	}

	public interface IControllerTemplateElement
	{
		int id { get; }
	}

	public interface IControllerTemplateButton : IControllerTemplateElement
	{
	}

	public interface IControllerTemplateAxis : IControllerTemplateElement
	{
	}

	public interface IControllerTemplateThumbStick : IControllerTemplateElement
	{
	}

	public interface IControllerTemplateDPad : IControllerTemplateElement
	{
	}

	public interface IControllerTemplateStick : IControllerTemplateElement
	{
	}

	public interface IControllerTemplateStick6D : IControllerTemplateElement
	{
	}

	public interface IControllerTemplateHat : IControllerTemplateElement
	{
	}

	public interface IControllerTemplateThrottle : IControllerTemplateElement
	{
	}

	public interface IControllerTemplateYoke : IControllerTemplateElement
	{
	}

	/// <summary>One element of a template, made on the first request for its id and kind (Kind is the interface asked for).</summary>
	public sealed class ControllerTemplateElement : IControllerTemplateButton, IControllerTemplateAxis, IControllerTemplateThumbStick, IControllerTemplateDPad, IControllerTemplateStick, IControllerTemplateStick6D, IControllerTemplateHat, IControllerTemplateThrottle, IControllerTemplateYoke
	{
		public readonly Type Kind;

		private readonly int elementId;

		public ControllerTemplateElement(int id, Type kind)
		{
			this.elementId = id;
			this.Kind = kind;
		}

		public int id => this.elementId;
	}

	/// <summary>A controller template built over its source object; elements are created per id and kind and then reused.</summary>
	public abstract class ControllerTemplate : IControllerTemplate
	{
		private readonly Dictionary<(int, Type), IControllerTemplateElement> elements = new Dictionary<(int, Type), IControllerTemplateElement>();

		public readonly object source;

		protected ControllerTemplate(object payload)
		{
			this.source = payload;
		}

		protected T GetElement<T>(int id) where T : class, IControllerTemplateElement
		{
			IControllerTemplateElement element;
			if (!this.elements.TryGetValue((id, typeof(T)), out element))
			{
				element = new ControllerTemplateElement(id, typeof(T));
				this.elements[(id, typeof(T))] = element;
			}
			return (T)element;
		}
	}
}

namespace Rewired.Utils
{
	/// <summary>Placeholder: the game imports this namespace without using a type from it.</summary>
	public static class UtilsPlaceholder
	{
	}
}

namespace Rewired.Data.Mapping
{
	/// <summary>Placeholder: the game imports this namespace without using a type from it.</summary>
	public static class MappingPlaceholder
	{
	}
}
