/*
 * Runs a two-level schedule of coroutines. The outer array is a sequence of stages, and the
 * coroutines inside one stage run side by side on the shared coroutine host. Each coroutine is
 * wrapped in a Task that reports back once its enumerator is exhausted; the next stage starts only
 * after every task of the current stage has reported. After the last stage the finish callback
 * runs and the flow drops its flow, callback and tasks. For {{A,B},{C}}, A and B start together, C
 * starts once both are done, and then the callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zero.Plugins.Base;
using Object = UnityEngine.Object;
using Zero.Plugins.Singletons;


namespace Zero.TelnoLio.Base
{
	/// <summary>
	/// Unity Coroutine流控制。多个顺序的并行Task。任务之间顺序运行，当一个任务中的并行全部运行结束时调用后续任务，一定意义上的载入流控制系统
	/// </summary>
	public class CoroutineFlow
	{
		public delegate IEnumerator CoroutineDelegate();
		public delegate void FlowFinishDelegate();

		private CoroutineDelegate[][] _flow		= null;
		private FlowFinishDelegate _finished	= null;

		private int _flowSeqNum					= 0; 
		private int _curFlowSeqNum				= 0; 
		private int _stepFlowConNum				= 0; 
		private int _curStepFlowConNum			= 0; 
	

		private class Task
		{
			public delegate void FinishedHandler(CoroutineDelegate c);

			private CoroutineDelegate _coroutine		= null; 
			private FinishedHandler _finished			= null; 
			private bool _running						= false; 

			public void Start(CoroutineDelegate c, FinishedHandler f)		
			{
				ZLogger.Assert(!_running);
				_coroutine				= c;
				_finished				= f;

				_running				= true; 
				
				CoroutineHelper.Instance.StartCoroutine(CallWrapper());                //调用自己类的CallWrapper
			}

			private IEnumerator CallWrapper()
			{
                IEnumerator e = _coroutine();
                if (e != null)
                    yield return e.Current;
                else
                    yield return null;

                // _running is cleared before the finish callback runs, so the flow can start this
                // same Task again for the next stage without tripping the assert in Start.
                while (_running)
                {
                    if (e != null && e.MoveNext())
                        yield return e.Current;
                    else
                        _running = false;
                }

                if (_finished != null)
                    _finished(_coroutine);
			}
		}

		private	List<Task> _tasks	= null; 

		public CoroutineFlow()
		{
		}

		public void SetFlow(CoroutineDelegate[][] flow)
		{
			_flow			= flow;
		}

		public void SetFlowFinish(FlowFinishDelegate finished)
		{
			_finished		= finished; 
		}

		public void Start()
		{
			if (_flow != null)                                  //有值的情况
			{
				_flowSeqNum				= _flow.Length; 
				_curFlowSeqNum			= 0; 
				_stepFlowConNum			= 0; 
				_curStepFlowConNum		= 0; 

				ZLogger.Assert(_flowSeqNum > 0);

				_tasks					= new List<Task>(); 
				RunSeqTask();                         //运行序列任务
			}
			else                                               //总量为null的情况
			{
				Finished();
			}
		}

		public void Start(CoroutineDelegate[][] flow, FlowFinishDelegate finished)
		{
			_flow			= flow;
			_finished		= finished; 
			Start();
		}

		private void Finished()                                         //完成当前任务，传入到这一步时传下去的_finished会被执行
		{
			// The callback is copied and the fields are cleared before it runs, so the callback
			// can start a new flow on this object without that flow being wiped.
			FlowFinishDelegate finished = _finished;
			if (_tasks != null)
				_tasks.Clear();
			_tasks			= null;
			_flow			= null;
			_finished		= null;
			if (finished != null)
			{
				finished();
			}
		}

		private void RunSeqTask()                                                //开始
		{
			if (_curFlowSeqNum < _flowSeqNum)
			{
				ZLogger.Assert(_flow[_curFlowSeqNum] != null);
                //赋值了
				_stepFlowConNum				= _flow[_curFlowSeqNum].Length;
				// A stage with no coroutines starts no task, so ConCoroutineFinished is never
				// called for it and the flow would not advance past it.
				ZLogger.Assert(_stepFlowConNum > 0);
				_curStepFlowConNum			= 0;
				RunConTask();
			}
			else
			{
				ZLogger.Assert(_curFlowSeqNum == _flowSeqNum);
				Finished();
			}
		}

		private void RunConTask()                                               //为RunSeqTask提供核心动力
		{
			// Tasks are kept across stages and the list only grows. A stage with fewer coroutines
			// uses the first entries, and reuse works because a stage begins only after every
			// earlier task has reported finished.
			int preTaskCount				= _tasks.Count;
			int i							= preTaskCount;
			for (; i < _stepFlowConNum; i++)
			{
				_tasks.Add(new Task());
			}

			i								= 0;
			for (; i < _stepFlowConNum; i++)
			{
                ZLogger.Assert(_tasks[i] != null);
				_tasks[i].Start(_flow[_curFlowSeqNum][i], ConCoroutineFinished);
			}
		}

		private void SeqCoroutineFinished()
		{
			++_curFlowSeqNum;
			RunSeqTask();
		}

		private void ConCoroutineFinished(CoroutineDelegate c)
		{
			++_curStepFlowConNum;
			if(_curStepFlowConNum == _stepFlowConNum)
			{
				SeqCoroutineFinished();
			}
		}

	}
	
	
}
