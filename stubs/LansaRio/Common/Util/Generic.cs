// Stand-in for the maker's LansaRio generic delegates (LansaRio.Common.Util.Generic).
namespace LansaRio.Common.Util.Generic
{
    public delegate void VoidDelegate();

    public delegate void Delegate<T1>(T1 arg1);

    public delegate void Delegate<T1, T2>(T1 arg1, T2 arg2);

    public delegate void Delegate<T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

    public delegate void Delegate<T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

    public delegate void Delegate<T1, T2, T3, T4, T5>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5);

    public delegate TResult RetDelegate<TResult>();

    public delegate TResult RetDelegate<TResult, T1>(T1 arg1);

    public delegate TResult RetDelegate<TResult, T1, T2>(T1 arg1, T2 arg2);

    public delegate TResult RetDelegate<TResult, T1, T2, T3>(T1 arg1, T2 arg2, T3 arg3);

    public delegate TResult RetDelegate<TResult, T1, T2, T3, T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
}
