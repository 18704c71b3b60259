/*
 * Registers the backhoe loader's moving parts as networked children of this object and then
 * removes itself. When a BackhoeLoaderDescriptor is present, AddBehaviourToGameObject passes each
 * part's GameObject to NetGameObjectUtils.AddNetChild. The component defines no network traffic of
 * its own, so its effect rests on those registrations, and DefaultConfiguration destroys it
 * immediately.
 */
using UnityEngine;
using TellaDor;
using UnityEngine.Networking;

public class BackhoeLoaderTransformSync : NetAuthorityBehaviour
{
	#region Config
	protected override bool ShouldAddBehaviour()
	{
		return ObjectUtil.IsNotNull(GetComponent<BackhoeLoaderDescriptor>());
	}

	protected override void AddBehaviourToGameObject()
	{
		// Thirty-two parts are registered in total, and a part added to the descriptor is not
		// registered unless a matching call is added here. Every referenced descriptor member must
		// be assigned, as none of them is checked for null.
		BackhoeLoaderDescriptor descriptor = base.GetComponent<BackhoeLoaderDescriptor>();
		// Every call passes this object first and the same true flag.
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.RotatingSeat.gameObject, true);
		// Cylinders contribute three objects each: axis, link and piston.
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBoomCylinder.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBoomCylinder.link.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBoomCylinder.piston.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBucketCylinder.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBucketCylinder.link.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBucketCylinder.piston.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorBucketCylinder.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorBucketCylinder.link.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorBucketCylinder.piston.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorStickCylinder.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorStickCylinder.link.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorStickCylinder.piston.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorSwingCylinder.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorSwingCylinder.link.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorSwingCylinder.piston.gameObject, true);
		// These four are plain axis transforms, not cylinder or bellcrank assemblies, so each
		// contributes a single object.
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBucketAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBoomAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LeftStabilizerAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.RightStabilizerAxis.gameObject, true);
		// Bellcranks expose four parts each, and all four are registered for the loader shovel,
		// loader boom and excavator bellcranks.
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderShovelBellcrank.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderShovelBellcrank.bucketAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderShovelBellcrank.bucketLink.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderShovelBellcrank.front.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBoomBellcrank.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBoomBellcrank.bucketAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBoomBellcrank.bucketLink.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.LoaderBoomBellcrank.front.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorBellcrank.axis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorBellcrank.bucketAxis.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorBellcrank.bucketLink.gameObject, true);
		NetGameObjectUtils.AddNetChild(gameObject, descriptor.ExcavatorBellcrank.front.gameObject, true);
	}

	protected override void DefaultConfiguration()
	{
		// Destroying the component here means it has no role at run time; only the registrations
		// made above outlast it.
		DestroyImmediate(this, true);
	}
	#endregion
}
