/*
 * Binds the inspector-edited parameter list under the id "overrideParams", injectable only into
 * IConfiguration implementations.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using UnityEngine;
using Zenject;

public class OverrideConfigParams : MonoInstaller {
	[SerializeField] private List<Param> overrideParams;
	
	public override void InstallBindings() {
		Container.BindInstance(overrideParams).WithId("overrideParams").WhenInjectedInto<IConfiguration>();
	}
}
