// Stand-in for the runtime library of the automation tool that exported the job: the values
// that the job's variables hold, with only the members that src/MyJob.cs uses.
using System;
using System.Collections.Generic;

namespace WinAutomation.Shared.Runtime.Variants
{
	public abstract class Variant
	{
		public static Variant CreateVariant(Variant variant)
		{
			return variant.Copy();
		}

		protected virtual Variant Copy()
		{
			return (Variant)MemberwiseClone();
		}

		public virtual Variant this[Variant index]
		{
			get { throw new InvalidOperationException(GetType().Name + " has no items."); }
		}

		public virtual Variant GetProperty(string name)
		{
			throw new InvalidOperationException(GetType().Name + " has no property " + name + ".");
		}

		public virtual IEnumerator<Variant> GetEnumerator()
		{
			throw new InvalidOperationException(GetType().Name + " has no items.");
		}

		public static Variant operator -(Variant left, Variant right)
		{
			return new NumericVariant(((NumericVariant)left).Value - ((NumericVariant)right).Value);
		}
	}

	public class TextVariant : Variant
	{
		private readonly string _Text;

		public TextVariant() : this(string.Empty)
		{
		}

		public TextVariant(string text)
		{
			_Text = text;
		}

		public override string ToString()
		{
			return _Text;
		}
	}

	public class NumericVariant : Variant
	{
		public NumericVariant(decimal value)
		{
			Value = value;
		}

		public decimal Value { get; private set; }

		public override string ToString()
		{
			return Value.ToString();
		}
	}

	public class ListVariant<T> : Variant where T : Variant
	{
		private readonly List<T> _Items;

		public ListVariant() : this(new T[0])
		{
		}

		public ListVariant(IEnumerable<T> items)
		{
			_Items = new List<T>(items);
		}

		protected override Variant Copy()
		{
			return new ListVariant<T>(_Items);
		}

		public override Variant this[Variant index]
		{
			get { return _Items[(int)((NumericVariant)index).Value]; }
		}

		public override Variant GetProperty(string name)
		{
			return name == "Count" ? new NumericVariant(_Items.Count) : base.GetProperty(name);
		}

		public override IEnumerator<Variant> GetEnumerator()
		{
			return _Items.GetEnumerator();
		}
	}
}
