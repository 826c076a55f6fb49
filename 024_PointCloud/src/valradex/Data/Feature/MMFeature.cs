/*
 * Gives features a managed base in which each operation forwards to a Module1 function, with the
 * native MFeature pointer as the first argument. That pointer comes from getMFeature, which casts
 * whatever the subclass returns from the abstract GetPointer. Every call therefore reaches the
 * native object that the subclass's handle holds. Wrapper arguments are unwrapped through
 * IWrapper.@get, and results come back unchanged except in GetName, which builds a managed string.
 * Disposal is delegated to MGComp.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using PointCloud;
using valradex.Data.MemSpace;

using eastl.oy;
using valradex.Math.Algebra;
using valradex.Data;
using valradex.Data.Surface;
using valradex.Data.Feature.TALLEVO;

namespace valradex.Data.Feature
{
public unsafe abstract class MMFeature : MGComp, IMMFeature
{

    #region virtual methods
    public virtual unsafe int SpecificCompute(MComputationMethod iComputationMethod, IMInputParameter iInputParameters, IMOutputInformation oOutputInfo, IMGComp iComp)
    {
        // Each argument becomes a raw pointer: null becomes a null pointer, and anything else must
        // implement IWrapper or the cast throws InvalidCastException before the native call.
        var __arg0 = iInputParameters == null ? (global::valradex.Data.Feature.TALLEVO.InputParameter*)0 : (global::valradex.Data.Feature.TALLEVO.InputParameter*)((IWrapper)iInputParameters).@get();
        var __arg1 = oOutputInfo == null ? (global::valradex.Data.Feature.TALLEVO.OutputInformation*)0 : (global::valradex.Data.Feature.TALLEVO.OutputInformation*)((IWrapper)oOutputInfo).@get();
        var __arg2 = iComp == null ? (global::valradex.Data.GComp*)0 : (global::valradex.Data.GComp*)((IWrapper)iComp).@get();
        // The computation method is passed by value alongside the three pointers, and the int from
        // Module1.ret is returned as is, with no check here.
        var __ret = global::Module1.ret(getMFeature(), iComputationMethod, __arg0, __arg1, __arg2);
        return __ret;
    }
    
    public virtual unsafe void ClearNominalTable()
    {
        global::Module1.res(getMFeature());
        
    }
    public virtual unsafe void ClearMeasuredOnTable()
    {
        global::Module1.rer(getMFeature());
        
    }
    public virtual unsafe int SetMeasuredOn(IMGComp iComp)
    {
        // Uses the same null-to-null-pointer rule as SpecificCompute, so a null iComp reaches
        // Module1.req as a null GComp pointer.
        var __arg0 = iComp == null ? (global::valradex.Data.GComp*)0 : (global::valradex.Data.GComp*)((IWrapper)iComp).@get();
        var __ret = global::Module1.req(getMFeature(), __arg0);
        return __ret;
    }
    
    public virtual unsafe bool IsInitialized(MMF_ELEMENT WhichElement)
    {
        var __ret = global::Module1.reo(getMFeature(), WhichElement);
        return __ret;
    }
    public virtual unsafe void DeleteFeature(MMF_ELEMENT WhichElement)
    {
        global::Module1.rej(getMFeature(), WhichElement);
        
    }
    public virtual unsafe string GetName()
    {
        // Module1.red's result is cast to eastl.oy.Layout* and handed to Module1.lak. new string
        // then reads the returned pointer up to its terminating zero. GC.KeepAlive keeps this
        // object reachable until that read is finished.
        var __ret = new string(global::Module1.lak((eastl.oy.Layout*)global::Module1.red(getMFeature())));
        GC.KeepAlive(this);
        return __ret;
    }
    public virtual unsafe MComputationMethod GetComputationMethod()
    {
        var __ret = global::Module1.reb(getMFeature());
        return __ret;
    }
    public virtual unsafe uint GetFeatureType()
    {
        var __ret = global::Module1.rea(getMFeature());
        return __ret;
    }
    public virtual unsafe void SetFeatureType(MComputationMethod iComputationMethod, uint iFeatureType)
    {
        global::Module1.rdz(getMFeature(), iComputationMethod, iFeatureType);
        
    }
    public virtual unsafe uint GetNumberOfComments()
    {
        var __ret = global::Module1.rdw(getMFeature());
        return __ret;
    }
    public virtual unsafe void RemoveAllComments()
    {
        global::Module1.rdu(getMFeature());
        
    }
    public virtual unsafe void AddSetting(MSettingKey iKey, double iValue)
    {
        global::Module1.rdt(getMFeature(), iKey, iValue);
        
    }
    public virtual unsafe void RemoveSetting(MSettingKey iKey)
    {
        global::Module1.rds(getMFeature(), iKey);
        
    }
    public virtual unsafe double GetDoubleSetting(MSettingKey iKey)
    {
        var __ret = global::Module1.rdq(getMFeature(), iKey);
        return __ret;
    }
    public virtual unsafe uint GetNumberOfSettings()
    {
        var __ret = global::Module1.rdn(getMFeature());
        return __ret;
    }
    public virtual unsafe bool IsSettingExist(MSettingKey iKey)
    {
        var __ret = global::Module1.rdm(getMFeature(), iKey);
        return __ret;
    }
    public virtual unsafe uint GetNumberOfStrategies()
    {
        var __ret = global::Module1.rdh(getMFeature());
        return __ret;
    }

    #endregion

    public abstract override unsafe void* GetPointer();
    public abstract override void releasePtr();
    
    /// <summary>
    /// Only as valid as GetPointer. For MMF_SurfacePoint this is null after releasePtr, because its
    /// handle clears the pointer, and the native calls above would then receive null.
    /// </summary>
    public unsafe MFeature* getMFeature()
    {
        return ((MFeature*)GetPointer());
    }
    
    /// <summary>
    /// The managed object comes from Module1.GcNewHelper rather than from a constructor here;
    /// MMF_SurfacePoint.GcNew instead builds its own type directly.
    /// </summary>
    public static unsafe MMFeature GcNew(MFeature* pNative)
    {
        return global::Module1.GcNewHelper(pNative);
    }
    public abstract override bool IsDisposed{ get;}

    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] Boolean A_0)
    {
        if(A_0){
            base.Dispose(true);
        }
        else{
            base.Dispose(false);
        }
    }
}
}
