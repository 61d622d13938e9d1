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

	// One element of a template, made on the first request for its id and kind.
	public sealed class ControllerTemplateElement : IControllerTemplateButton, IControllerTemplateAxis, IControllerTemplateThumbStick, IControllerTemplateDPad, IControllerTemplateStick, IControllerTemplateStick6D, IControllerTemplateHat, IControllerTemplateThrottle, IControllerTemplateYoke
	{
		private readonly int elementId;

		public ControllerTemplateElement(int id)
		{
			this.elementId = id;
		}

		public int id => this.elementId;
	}

	// A controller template built over its source object; elements are created per id and kind and then reused.
	public abstract class ControllerTemplate : IControllerTemplate
	{
		private readonly Dictionary<(int, Type), IControllerTemplateElement> elements = new Dictionary<(int, Type), IControllerTemplateElement>();

		protected ControllerTemplate(object payload)
		{
		}

		protected T GetElement<T>(int id) where T : class, IControllerTemplateElement
		{
			IControllerTemplateElement element;
			if (!this.elements.TryGetValue((id, typeof(T)), out element))
			{
				element = new ControllerTemplateElement(id);
				this.elements[(id, typeof(T))] = element;
			}
			return (T)element;
		}
	}
}

namespace Rewired.Utils
{
	// Placeholder: the game imports this namespace without using a type from it.
	public static class UtilsPlaceholder
	{
	}
}

namespace Rewired.Data.Mapping
{
	// Placeholder: the game imports this namespace without using a type from it.
	public static class MappingPlaceholder
	{
	}
}
