using System;
using System.Threading;

using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Actions;
using Dorveren.SunSystems.V4.Model;

using LansaRio.Common.GUI.Action.Model;
using LansaRio.Common.GUI.Application;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.Logging;
using Dorveren.SunSystems.V4.Common.Model;

namespace Dorveren.SunSystems.V4 {
   /// <summary>
   /// Control and display the operator buttons
   /// </summary>
   public class OperatorButtonManager{
      /// <summary>
      /// The operator button toolbar name constant
      /// </summary>
      public static readonly string OPERATOR_BUTTON_TOOLBAR = "OPERATOR_BUTTON_TOOLBAR";

      private static readonly ISSLog log = new SSLog(typeof(OperatorButtonManager));

      private readonly SunSystems4Controller _controller;

      /// <summary>
      /// Create a new operator button manager to manage the operator button toolbar 
      /// </summary>
      /// <param name="controller">the controller to act on</param>
      public OperatorButtonManager(SunSystems4Controller controller) {
         ArgumentHelper.CheckNotNull("controller", controller);
         _controller = controller;
      }

      /// <summary>
      /// Reset the toolbar.  In effect, remove the toolbar and all buttons on the toolbar.  This procedure will
      /// make sure for thread safity and will press the changes asynchronously
      /// </summary>
      /// <param name="isVisable">
      /// If set to True, new scheduled toolbar and all the buttons scheduled will be displayed.
      /// If set to False, new scheduled toolbar and all the buttons scheduled will not be displayed.
      /// </param>
      public void ResetToolbar(bool isVisable) {

         // The state argument is unused; the lambda captures isVisable. Post returns at once, so
         // the toolbar is not yet cleared when this method returns.
         SendOrPostCallback asyncReset = (object a) => { 
                ResetOperatorButtons(isVisable); 
         };
         _controller.UISyncContext.Post(asyncReset, isVisable);
      }

      /// <summary>
      /// Reset the operator buttons.  In effect, remove the operator button toolbar and all operator buttons on the toolbar.
      /// </summary>
      /// <param name="isVisable">
      /// If set to True, new scheduled toolbar and all the buttons scheduled will be displayed.
      /// If set to False, new scheduled toolbar and all the buttons scheduled will not be displayed.
      /// </param>
      private void ResetOperatorButtons(bool isVisable) {
         // This runs inside the posted callback, so a rethrown exception surfaces on the thread
         // that dispatches the post, not to ResetToolbar's caller.
         try {
            
            MainFrame mainFrame = _controller.Context.NavigationContext.Frame;
            ActionModel actionModel = mainFrame.BaseActionModel;
            // Without a base action model nothing is reset.
            if (actionModel != null) {
               ActionModelToolbar bar = GetBar(actionModel);
               // Buttons are removed and visibility is set before UpdateToolBar, so the frame
               // receives the final state.
               bar.RemoveAll();
               bar.Visible = isVisable;
               mainFrame.UpdateToolBar(actionModel, bar);
            }
         }
         catch(Exception e) {
            log.Debug("In Reset Operator Buttons " + e);
            throw;
         }
      }

      /// <summary>
      /// Append the operator button on to the operator button toolbar
      /// </summary>
      /// <param name="button">toolbar button to be added</param>
      public void AddToolbarButton(OperatorButton button) {
         // As with ResetToolbar, the button is added later on the context's thread; the state
         // argument is unused.
         SendOrPostCallback asyncAddButton = (object a) => { 
            AppendOperatorButton(button); 
         };

         _controller.UISyncContext.Post(asyncAddButton, button);
      }

      /// <summary>
      /// Append the operator button on to the operator button toolbar
      /// </summary>
      /// <param name="button">toolbar button to be added</param>
      private void AppendOperatorButton(OperatorButton button){      
         MainFrame mainFrame = _controller.Context.NavigationContext.Frame;
         ActionModel actionModel = mainFrame.BaseActionModel;

         // Without a base action model the button is dropped.
         if (actionModel != null) {
            ActionModelToolbar bar = GetBar(actionModel);
            OperatorButtonAction action = new OperatorButtonAction(_controller, button.ButtonName, button.MacroName, mainFrame.Control);
            bar.Add(action, true);
            mainFrame.UpdateToolBar(actionModel, bar);
         }
      }

      /// <summary>
      /// Get the operator button toolbar corresponding to the action model
      /// </summary>
      /// <param name="actionModel">the action model to retrieve the operator button toolbar from</param>
      /// <returns>the operator button toolbar</returns>
      private ActionModelToolbar GetBar(ActionModel actionModel) {
         // The toolbar is created and registered on first use, so resetting or adding works on a
         // model that has none yet.
         ActionModelToolbar bar = actionModel.GetToolbar(OPERATOR_BUTTON_TOOLBAR);
         if (bar == null) {
            bar = new ActionModelToolbar(OPERATOR_BUTTON_TOOLBAR);
            bar.FrameButtons = true; //button showing up in the toolbar menu
            actionModel.Add(bar);
         }
         return bar;
      }
   }
}
