using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using Zenject;

/// <summary>
/// The Babel cockpit of the product: the controller that its product root names (the global one
/// for any other product), injected and started once the configuration is read.
/// </summary>
public class ProductBabelController : IInitializable, IDisposable
{
   private static readonly Dictionary<string, Type> Cockpits = new Dictionary<string, Type>
   {
      { "LIFTSIM", typeof(LiftSimBabelControllerForRewired) },
      { "LOGSIM", typeof(LogSimFFBabelControllerForRewired) },
      { "MAQSIM", typeof(MaqSimBabelControllerForRewired) }
   };

   [Inject]
   private IConfiguration _configuration;
   [Inject]
   private DiContainer _container;

   private CustomControllerForRewired _cockpit;

   public void Initialize()
   {
      Type type;
      _cockpit = (CustomControllerForRewired)Activator.CreateInstance(Cockpits.TryGetValue(_configuration.ProductModel.ProductRoot, out type) ? type : typeof(GlobalBabelControllerForRewired));
      _container.Inject(_cockpit);
      _cockpit.Initialize();
   }

   public void Dispose()
   {
      _cockpit.Dispose();
   }
}
