/*
 * Turns a generic Event wrapper into a wrapper of its concrete event class. castEvent reads the
 * native class ID of the incoming event and compares it, in a fixed order, with IDs recorded from
 * a default-constructed instance of each known event class. The first match builds a new wrapper
 * of that class around cPtr. Those IDs are static fields, set before castEvent first reads them,
 * so the lookup table costs one throwaway instance per event class.
 */
using System;

namespace HPS.sprk_exchange_parasolid
{
  internal class HPSInternalEventTypeCast {
    /// <summary>
    /// cMemOwn passes through unchanged, so the caller decides whether the returned wrapper owns
    /// the native object. obj is used only for its class ID and as the fallback result. For
    /// example, an event whose ID equals idMouseEvent comes back as new MouseEvent(cPtr, cMemOwn).
    /// </summary>
    public static Event castEvent(Event obj, global::System.IntPtr cPtr, bool cMemOwn) {
      // The type is chosen from obj's ID, but the new wrapper is built on cPtr, not on obj.
      System.IntPtr classID = obj.GetClassID();
      // IDs are compared as pointer values in an if-else chain, so an ID shared by two classes
      // would always select the earlier branch.
      if (classID == idCameraChangedEvent) {
        // The result is a different object from obj, and obj itself is left untouched.
        return new CameraChangedEvent(cPtr, cMemOwn);
      }
      else if (classID == idCanvasDeletedEvent) {
        return new CanvasDeletedEvent(cPtr, cMemOwn);
      }
      else if (classID == idCaptureActivationEvent) {
        return new CaptureActivationEvent(cPtr, cMemOwn);
      }
      else if (classID == idComponentHiddenEvent) {
        return new ComponentHiddenEvent(cPtr, cMemOwn);
      }
      else if (classID == idComponentHighlightEvent) {
        return new ComponentHighlightEvent(cPtr, cMemOwn);
      }
      else if (classID == idComponentIsolatedEvent) {
        return new ComponentIsolatedEvent(cPtr, cMemOwn);
      }
      else if (classID == idComponentResetEvent) {
        return new ComponentResetEvent(cPtr, cMemOwn);
      }
      else if (classID == idComponentShownEvent) {
        return new ComponentShownEvent(cPtr, cMemOwn);
      }
      else if (classID == idErrorEvent) {
        return new ErrorEvent(cPtr, cMemOwn);
      }
      else if (classID == idExchange_CommonMeasurementOperator_MeasurementDeletedEvent) {
        return new Exchange.CommonMeasurementOperator.MeasurementDeletedEvent(cPtr, cMemOwn);
      }
      else if (classID == idExchange_CommonMeasurementOperator_MeasurementInsertedEvent) {
        return new Exchange.CommonMeasurementOperator.MeasurementInsertedEvent(cPtr, cMemOwn);
      }
      else if (classID == idFilterActivationEvent) {
        return new FilterActivationEvent(cPtr, cMemOwn);
      }
      else if (classID == idFocusLostEvent) {
        return new FocusLostEvent(cPtr, cMemOwn);
      }
      else if (classID == idHideKeyboardEvent) {
        return new HideKeyboardEvent(cPtr, cMemOwn);
      }
      else if (classID == idHighlightEvent) {
        return new HighlightEvent(cPtr, cMemOwn);
      }
      else if (classID == idImportStatusEvent) {
        return new ImportStatusEvent(cPtr, cMemOwn);
      }
      else if (classID == idInformationEvent) {
        return new InformationEvent(cPtr, cMemOwn);
      }
      else if (classID == idInputEvent) {
        return new InputEvent(cPtr, cMemOwn);
      }
      else if (classID == idKeyboardEvent) {
        return new KeyboardEvent(cPtr, cMemOwn);
      }
      else if (classID == idLayoutDeletedEvent) {
        return new LayoutDeletedEvent(cPtr, cMemOwn);
      }
      else if (classID == idLayoutDetachedEvent) {
        return new LayoutDetachedEvent(cPtr, cMemOwn);
      }
      else if (classID == idModelDeletedEvent) {
        return new ModelDeletedEvent(cPtr, cMemOwn);
      }
      else if (classID == idModelDetachedEvent) {
        return new ModelDetachedEvent(cPtr, cMemOwn);
      }
      else if (classID == idMouseEvent) {
        return new MouseEvent(cPtr, cMemOwn);
      }
      else if (classID == idShowKeyboardEvent) {
        return new ShowKeyboardEvent(cPtr, cMemOwn);
      }
      else if (classID == idSmoothTransitionCompleteEvent) {
        return new SmoothTransitionCompleteEvent(cPtr, cMemOwn);
      }
      else if (classID == idStandAloneWindowEvent) {
        return new StandAloneWindowEvent(cPtr, cMemOwn);
      }
      else if (classID == idStream_ExportStartedEvent) {
        return new Stream.ExportStartedEvent(cPtr, cMemOwn);
      }
      else if (classID == idStream_ImportCompletedEvent) {
        return new Stream.ImportCompletedEvent(cPtr, cMemOwn);
      }
      else if (classID == idTextInputEvent) {
        return new TextInputEvent(cPtr, cMemOwn);
      }
      else if (classID == idTimerTickEvent) {
        return new TimerTickEvent(cPtr, cMemOwn);
      }
      else if (classID == idTouchEvent) {
        return new TouchEvent(cPtr, cMemOwn);
      }
      else if (classID == idUpdateCompletedEvent) {
        return new UpdateCompletedEvent(cPtr, cMemOwn);
      }
      else if (classID == idViewDeletedEvent) {
        return new ViewDeletedEvent(cPtr, cMemOwn);
      }
      else if (classID == idViewDetachedEvent) {
        return new ViewDetachedEvent(cPtr, cMemOwn);
      }
      else if (classID == idWarningEvent) {
        // Last check: an ID that matches no branch falls through to return obj itself, with cPtr
        // and cMemOwn ignored and no new wrapper made.
        return new WarningEvent(cPtr, cMemOwn);
      }
      else return obj;
    }
    /// <summary>
    /// Each field builds one default instance of its event class only to read its class ID; the
    /// instance is then dropped and left to the garbage collector.
    /// </summary>
    private static System.IntPtr idCameraChangedEvent = (new CameraChangedEvent().GetClassID());
    private static System.IntPtr idCanvasDeletedEvent = (new CanvasDeletedEvent().GetClassID());
    private static System.IntPtr idCaptureActivationEvent = (new CaptureActivationEvent().GetClassID());
    private static System.IntPtr idComponentHiddenEvent = (new ComponentHiddenEvent().GetClassID());
    private static System.IntPtr idComponentHighlightEvent = (new ComponentHighlightEvent().GetClassID());
    private static System.IntPtr idComponentIsolatedEvent = (new ComponentIsolatedEvent().GetClassID());
    private static System.IntPtr idComponentResetEvent = (new ComponentResetEvent().GetClassID());
    private static System.IntPtr idComponentShownEvent = (new ComponentShownEvent().GetClassID());
    private static System.IntPtr idErrorEvent = (new ErrorEvent().GetClassID());
    private static System.IntPtr idExchange_CommonMeasurementOperator_MeasurementDeletedEvent = (new Exchange.CommonMeasurementOperator.MeasurementDeletedEvent().GetClassID());
    private static System.IntPtr idExchange_CommonMeasurementOperator_MeasurementInsertedEvent = (new Exchange.CommonMeasurementOperator.MeasurementInsertedEvent().GetClassID());
    private static System.IntPtr idFilterActivationEvent = (new FilterActivationEvent().GetClassID());
    private static System.IntPtr idFocusLostEvent = (new FocusLostEvent().GetClassID());
    private static System.IntPtr idHideKeyboardEvent = (new HideKeyboardEvent().GetClassID());
    private static System.IntPtr idHighlightEvent = (new HighlightEvent().GetClassID());
    private static System.IntPtr idImportStatusEvent = (new ImportStatusEvent().GetClassID());
    private static System.IntPtr idInformationEvent = (new InformationEvent().GetClassID());
    private static System.IntPtr idInputEvent = (new InputEvent().GetClassID());
    private static System.IntPtr idKeyboardEvent = (new KeyboardEvent().GetClassID());
    private static System.IntPtr idLayoutDeletedEvent = (new LayoutDeletedEvent().GetClassID());
    private static System.IntPtr idLayoutDetachedEvent = (new LayoutDetachedEvent().GetClassID());
    private static System.IntPtr idModelDeletedEvent = (new ModelDeletedEvent().GetClassID());
    private static System.IntPtr idModelDetachedEvent = (new ModelDetachedEvent().GetClassID());
    private static System.IntPtr idMouseEvent = (new MouseEvent().GetClassID());
    private static System.IntPtr idShowKeyboardEvent = (new ShowKeyboardEvent().GetClassID());
    private static System.IntPtr idSmoothTransitionCompleteEvent = (new SmoothTransitionCompleteEvent().GetClassID());
    private static System.IntPtr idStandAloneWindowEvent = (new StandAloneWindowEvent().GetClassID());
    /// <summary>
    /// A new event class needs both a field here and a branch in castEvent; castEvent never looks
    /// at a field that has no branch.
    /// </summary>
    private static System.IntPtr idStream_ExportStartedEvent = (new Stream.ExportStartedEvent().GetClassID());
    private static System.IntPtr idStream_ImportCompletedEvent = (new Stream.ImportCompletedEvent().GetClassID());
    private static System.IntPtr idTextInputEvent = (new TextInputEvent().GetClassID());
    private static System.IntPtr idTimerTickEvent = (new TimerTickEvent().GetClassID());
    private static System.IntPtr idTouchEvent = (new TouchEvent().GetClassID());
    private static System.IntPtr idUpdateCompletedEvent = (new UpdateCompletedEvent().GetClassID());
    private static System.IntPtr idViewDeletedEvent = (new ViewDeletedEvent().GetClassID());
    private static System.IntPtr idViewDetachedEvent = (new ViewDetachedEvent().GetClassID());
    /// <summary>
    /// These initializers run when the type is initialized, before castEvent reads any field, so
    /// castEvent never compares against an unset ID.
    /// </summary>
    private static System.IntPtr idWarningEvent = (new WarningEvent().GetClassID());
  }
}
