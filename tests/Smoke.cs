using UnityEngine;
using Xunit;

public class Placeholder { [Fact] public void Builds() => Scenes.Load("Credit"); }
