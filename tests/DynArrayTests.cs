using DynamicArray;
using Xunit;

namespace Tests
{
	public class DynArrayTests
	{
		[Fact]
		public void AddGrowsInsertAndGetAndRemoveShiftReplaceSets()
		{
			var a = new DynArray();
			for (int i = 0; i < 9; i++) a.Add(i);
			Assert.Equal(20, a.VALUES.Length);
			a.Insert("x", 2);
			Assert.Equal(new object[] { 0, 1, "x", 2 }, new[] { a.getObject(0), a.getObject(1), a.getObject(2), a.getObject(3) });
			Assert.Equal(10, a.LENGTH);
			Assert.Equal("x", a.GetAndRemove(2));
			// GetAndRemove shifts the later items left by one.
			Assert.Equal(2, a.getObject(2));
			Assert.Equal(8, a.getObject(8));
			Assert.Equal(9, a.LENGTH);
			a.Replace(0, "y");
			Assert.Equal("y", a.getObject(0));
			// Even with a first argument of 0, Add still has room for an item.
			var empty = new DynArray(0, 0.75, 10);
			empty.Add("z");
			Assert.Equal("z", empty.getObject(0));
		}
	}
}
