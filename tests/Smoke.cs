using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void Md5SumOfAKnownValue() => Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Md5.Md5Sum("abc"));
}
