using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using VallaRix.FW.Delegates;
using VallaRix.FW.classe;

#nullable enable
namespace VallaRix.FW.Classe;
#nullable disable

/// <summary>
///     Orchestrator pour exécuter des tâches en parallèle
///     <para>
///         Permet de définir le nombre de tâches exécutés simultanément et d'enfiler les tâches. Les tâches se
///         déclenchent automatiquement
///     </para>
///     <para>
///         Les tâches sont exécutées selon l'ordre de traitement définie à la création de l'objet, mais ils est
///         possible de Prioriser une tâche pour qu'elle soit exécutée rapidement et à la fin la liste de tâche reprend
///         son ordre initial
///     </para>
///     <para>Toutes les tâches sont des fonctions qui retournent un type spécifique</para>
///     <para>
///         Les tâches prennent un id qui doit être unique pour chacun d'entre elles, nul besoin qu'il soit de type
///         particulier.
///     </para>
///     <para>Des évènements sont déclenchés lors du lancement d'une tâche et lors de la fin</para>
///     <para>
///         Il est possible de récupérer la liste des tâches à exécuter, en cours ou terminées avec leurs id et
///         leurs résultats
///     </para>
///     <para>Un méthode permet d'attendre que toutes les tâches soient terminées</para>
/// </summary>
/// <typeparam name="TTag">Le type qui représente l'id d'une tâche, doit implémenter <see cref="IEquatable{TTag}" /></typeparam>
/// <typeparam name="TRetour">Le type de retour des tâches</typeparam>
public sealed class Orchestrator<TTag, TRetour>
    where TTag : IEquatable<TTag>
{
    private readonly object _Lock = new();
    private readonly int _NbTasksSimultanees;
    private readonly ConcurrentSortedDictionary<string, OrchestratorTask> _TaskATraiter;
    private readonly ConcurrentSortedDictionary<string, OrchestratorTask> _TasksEnCours;
    private readonly ConcurrentSortedDictionary<string, OrchestratorTask> _TasksTermined;

    private Orchestrator(IEnumerable<OrchestratorTask> actions, int nbTasksSimultanees = 2)
    {
        // ToDictionary keys on the generated Guid Id, so duplicate tags do not collide here.
        _TaskATraiter = new ConcurrentSortedDictionary<string, OrchestratorTask>(actions.ToDictionary(a => a.Id));
        _TasksEnCours = new ConcurrentSortedDictionary<string, OrchestratorTask>();
        _TasksTermined = new ConcurrentSortedDictionary<string, OrchestratorTask>();
        // Not validated. With zero or a negative value, the loop in Lancer never starts anything.
        _NbTasksSimultanees = nbTasksSimultanees;
    }

    /// <summary>
    ///     Crée une nouveau <see cref="Orchestrator{TTag, TRetour}" />
    /// </summary>
    /// <param name="actionsAsync">
    ///     Chaque tuple des actions ont l'id du type <see cref="TTag" /> et
    ///     la liste des tâches doit retourner un <see cref="Task" /> contenant le type <see cref="TRetour" />
    /// </param>
    /// <param name="nbTasksSimultanees">Le nombre de tâches qui seront exécutés simultanément</param>
    public Orchestrator(IEnumerable<(TTag Tag, Func<Task<TRetour>> ActionAsync)> actionsAsync,
        int nbTasksSimultanees = 2)
        : this(actionsAsync.Select(a => new OrchestratorTask(a)), nbTasksSimultanees)
    {
    }

    /// <summary>
    ///     Crée une nouveau <see cref="Orchestrator{TTag, TRetour}" />
    /// </summary>
    /// <param name="actions">
    ///     Chaque tuple des actions ont l'id du type <see cref="TTag" /> et
    ///     la liste des tâches doit retourner le type <see cref="TRetour" />
    /// </param>
    /// <param name="nbTasksSimultanees">Le nombre de tâches qui seront exécutés simultanément</param>
    public Orchestrator(IEnumerable<(TTag Tag, Func<TRetour> Action)> actions, int nbTasksSimultanees = 2)
        : this(actions.Select(a => new OrchestratorTask(a)), nbTasksSimultanees)
    {
    }


    /// <summary>
    ///     Evènement se déclenchant au moment ou une tâche est lancée
    /// </summary>
    public event EventHandler<OrchestratorEventArgs<TTag, TRetour>> LancerTache;

    private void OnLancerTacheEvent(OrchestratorEventArgs<TTag, TRetour> e)
    {
        LancerTache?.Invoke(this, e);
    }

    /// <summary>
    ///     Evènement se déclenchant au moment ou une tâche est terminée
    /// </summary>
    public event EventHandler<OrchestratorEventArgs<TTag, TRetour>> TacheFinie;

    private void OnTacheFiniEvent(OrchestratorEventArgs<TTag, TRetour> e)
    {
        TacheFinie?.Invoke(this, e);
    }

    /// <summary>
    ///     Méthode permettant de lancer un nombre de tâches simultanées.
    ///     <para>
    ///         La méthode est appelé par l'orchestrateur lors des changements d'état des tâches mais le code est worker
    ///         thread safe, il n'y a donc aucun risque que ce soit exécuté plusieurs fois simultanément le nombre de fois
    ///         définie par l'orchestrateur
    ///     </para>
    /// </summary>
    public void Lancer()
    {
        lock (_Lock)
        {
            // Launches jobs until the running count reaches the limit or the queue is empty. For
            // example, with a limit of 2, one running job and three pending, exactly one more job
            // is started.
            while (_TasksEnCours.Count < _NbTasksSimultanees && _TaskATraiter.Any())
                LancerProchaineAction();
        }
    }

    private void Ajouter(OrchestratorTask action)
    {
        // New jobs go to the front, so they are launched before jobs that were already pending.
        _TaskATraiter.AddFirst(action.Id, action);
        // Starts the new job straight away if a slot is free.
        Lancer();
    }

    /// <summary>
    ///     Ajoute une nouvelle tâche.
    ///     <para>Ajoute la tâche et tente de la lancer si le nombre max de tâches simultanées n'est pas atteint</para>
    /// </summary>
    /// <param name="tag">Id de la tâche</param>
    /// <param name="action">Tâche à effectuer</param>
    public void Ajouter(TTag tag, Func<TRetour> action)
    {
        Ajouter(new OrchestratorTask(tag, action));
    }

    /// <inheritdoc cref="Ajouter(TTag,System.Func{TRetour})" />
    public void Ajouter(TTag tag, Func<Task<TRetour>> action)
    {
        Ajouter(new OrchestratorTask(tag, action));
    }

    /// <summary>
    ///     Supprime une tâche à exécuter ou terminée
    ///     <para>Ne supprime rien si la tâche est en cours</para>
    /// </summary>
    /// <param name="tag">Id de la tâche à supprimer</param>
    public void Supprimer(TTag tag)
    {
        lock (_Lock)
        {
            // Running jobs are left untouched. Only pending or finished entries are removed.
            if (FindKey(_TaskATraiter, tag, out var key))
                _TaskATraiter.TryRemove(key, out var _);

            if (FindKey(_TasksTermined, tag, out var key2))
                _TasksTermined.TryRemove(key2, out var _);
        }
    }

    /// <summary>
    ///     Obtenir la liste des Id des tâches à exécuter
    /// </summary>
    /// <returns><see cref="List{TTag}" /> des Id des tâches à exécuter</returns>
    public IReadOnlyList<TTag> GetTachesATraiter()
    {
        return _TaskATraiter.Values.Select(a => a.Tag).ToList();
    }

    /// <summary>
    ///     Obtenir la liste des Id des tâches en cours
    /// </summary>
    /// <returns><see cref="List{TTag}" /> des Id des tâches en cours d'éxecution</returns>
    public IReadOnlyList<TTag> GetTachesEnCours()
    {
        return _TasksEnCours.Values.Select(a => a.Tag).ToList();
    }

    /// <summary>
    ///     Obtenir la liste des Id des tâches terminées
    /// </summary>
    /// <returns><see cref="List{TTag}" /> des Id des tâches en terminées</returns>
    public IReadOnlyList<TTag> GetTachesTermined()
    {
        return _TasksTermined.Values.Select(a => a.Tag).ToList();
    }

    /// <summary>
    ///     Retourner un <see cref="IAsyncEnumerable{T}" /> contenant un tuple avec l'Id et le résultat des tâches terminées
    /// </summary>
    /// <param name="token">
    ///     Token d'arrêt de la récupération des résultats. Etant donné que on a besoin d'attendre la fin des
    ///     tâches, l'arrêt ne peut pas être instantanée pour le moment mais d'ici la fin de recupération de résultat.
    /// </param>
    /// <returns>Un <see cref="IAsyncEnumerable{T}" /> contenant un tuple avec l'Id et le résultat des tâches terminées</returns>
    /// <example>
    ///     <code>
    ///         Orchestrator&lt;int, int&gt; orchestrator;
    ///         await foreach (var (id, resultat) in orchestrator.GetTaches(token)) 
    ///         {
    ///         }
    ///     </code>
    /// </example>
    public async IAsyncEnumerable<(TTag Tag, TRetour Retour)> GetTaches(
        [EnumeratorCancellation] CancellationToken token = new())
    {
        // Holds the Ids already yielded. Each pass rebuilds the union of the three collections, so
        // jobs added while enumerating are picked up, and each job is yielded once.
        HashSet<string> tachesExecuted = new();

        while (true)
        {
            if (token.IsCancellationRequested)
                yield break;

            // Running tasks come first, but WhenAny picks whichever task completes first, not list
            // order. Tasks that have already finished complete immediately. The jobs are read under
            // the lock, so a job that is moving from one collection to another is not missed.
            List<OrchestratorTask> tachesAExecuter;
            lock (_Lock)
                tachesAExecuter =
                    _TasksEnCours.Values.Concat(_TaskATraiter.Values)
                        .Concat(_TasksTermined.Values)
                        .Where(t => !tachesExecuted.Contains(t.Id))
                        .ToList();

            // Ends the stream once every known job has been yielded. An empty orchestrator
            // therefore yields nothing.
            if (!tachesAExecuter.Any())
                yield break;

            // Initialised to default so the variable always has a value before the await assigns
            // it.
            TRetour retour = default;
            var runningTasks = await Task.WhenAny(tachesAExecuter.Select(t => t.Action)).ConfigureAwait(false);

            if (token.IsCancellationRequested)
                yield break;

            // The completed task is matched by reference against the same snapshot list that was
            // passed to WhenAny.
            var tacheCompleted = tachesAExecuter.FirstOrDefault(t => t.Action == runningTasks);

            if (tacheCompleted == null)
                continue;

            retour = await runningTasks.ConfigureAwait(false);
            tachesExecuted.Add(tacheCompleted.Id);

            (TTag Tag, TRetour Retour) r = (tacheCompleted.Tag, retour);

            yield return r;
        }
    }

    /// <summary>
    ///     Attends que toutes les tâches soient terminées
    /// </summary>
    /// <returns>
    ///     Un tableau contenant les résultats des tâches.
    ///     <para>Le tableau n'est pas ordonné</para>
    /// </returns>
    /// <example>
    ///     <code>
    ///         Orchestrator&lt;int, int&gt; orchestrator = new (tache);
    ///         var results = await orchestrator.Fini();
    ///         foreach (var res in results)
    ///         {
    ///         }
    ///     </code>
    /// </example>
    public async Task<TRetour[]> Fini()
    {
        // Includes pending jobs, so this completes only after every queued job has been launched
        // and has finished. Results are not ordered. The jobs are read under the lock, so a job
        // that is moving from one collection to another is not missed.
        Task<TRetour>[] taches;
        lock (_Lock)
            taches = _TasksEnCours.Values.Concat(_TaskATraiter.Values)
                .Concat(_TasksTermined.Values)
                .Select(t => t.Action)
                .ToArray();
        return await Task.WhenAll(taches);
    }

    /// <summary>
    ///     Priorise une tâche d'id donné
    /// </summary>
    /// <param name="tag">Id de la tâche à prioriser</param>
    /// <returns>Retourne le résultat de la tâche</returns>
    public async Task<TRetour> Prioriser(TTag tag)
    {
        if (FindKey(_TaskATraiter, tag, out var key))
        {
            KeyValuePair<string, OrchestratorTask> tacheAInserer;
            // Removal and reinsertion happen under one lock, so no launch can observe the job as
            // missing.
            lock (_Lock)
                if (_TaskATraiter.TryRemove(key, out tacheAInserer))
                    _TaskATraiter.AddFirst(tacheAInserer);

            // Waits for the job to finish. This requires the job to be launched later through
            // Lancer or a completion. If a completion launched it before the lock was taken, it is
            // looked up among the running and finished jobs below.
            if (tacheAInserer.Value != null)
                return await tacheAInserer.Value.Action;
        }

        if (FindKey(_TasksEnCours, tag, out var key2))
            return await _TasksEnCours[key2].Action;

        if (FindKey(_TasksTermined, tag, out var key3))
            return await _TasksTermined[key3].Action;

        // An unknown tag returns default immediately, without waiting.
        return default;
    }


    /// <summary>
    ///     Démarre la prochaine action en attente
    /// </summary>
    /// <returns>Retourne la tâche lancée</returns>
    private OrchestratorTask LancerProchaineAction()
    {
        OrchestratorTask action;
        lock (_Lock)
        {
            // Takes the first entry in the pending collection's order. This is only called while
            // at least one entry exists.
            var kv = _TaskATraiter.First();
            action = kv.Value;
            // Removal happens under the lock, so two launches cannot take the same job.
            _TaskATraiter.TryRemove(action.Id, out _);
        }

        LancerAction(action);
        return action;
    }

    private Task<TRetour> LancerAction(OrchestratorTask orchestratorTask)
    {
        lock (_Lock)
            _TasksEnCours.AddLast(orchestratorTask.Id, orchestratorTask);

        // The continuation is attached before the task is started, so it cannot miss completion.
        // Inside the lock it removes the task from the running set, launches the next pending one,
        // and only then files this task as finished. Monitor locks are reentrant, so the nested
        // lock in LancerProchaineAction does not deadlock.
        var tacheEnCours = orchestratorTask.Action.ContinueWith(t =>
        {
            lock (_Lock)
            {
                _TasksEnCours.TryRemove(orchestratorTask.Id, out _);
                if (_TaskATraiter.Any()) LancerProchaineAction();

                _TasksTermined.AddLast(orchestratorTask.Id, orchestratorTask);
            }

            // Raised outside the lock so that handlers cannot block other state changes.
            OnTacheFiniEvent(new OrchestratorEventArgs<TTag, TRetour>(orchestratorTask.Tag, t.Result));
            return t.Result;
        });

        // Raised before the job starts, with the default result, because no result exists yet.
        OnLancerTacheEvent(new OrchestratorEventArgs<TTag, TRetour>(orchestratorTask.Tag, default));
        // Tasks are created cold with new Task, so nothing runs until this call. Any caller
        // awaiting Action before this point waits until the task is launched.
        orchestratorTask.Lancer();

        return tacheEnCours;
    }

    private bool FindKey(ConcurrentSortedDictionary<string, OrchestratorTask> dictionary, TTag tag, out string key)
    {
        // Searches linearly by Tag. With duplicate tags, only the first match is found.
        lock (_Lock)
            key = dictionary.Values.FirstOrDefault(t => t.Tag.Equals(tag))?.Id ?? string.Empty;

        // Key is string.Empty when no task has this tag, so false is returned. A real Id is a Guid
        // string and is never blank.
        return !string.IsNullOrWhiteSpace(key);
    }

    private record OrchestratorTask
    {
        internal readonly TTag Tag;
        internal readonly Task<TRetour> Action;
        /// <summary>
        /// Unwrap returns a proxy task that cannot be started directly. That is why Lancer starts
        /// _WrappedAction rather than Action whenever the job is asynchronous.
        /// </summary>
        private readonly Task<Task<TRetour>> _WrappedAction;
        /// <summary>
        /// A fresh Guid per task makes each key distinct even when two jobs share the same Tag. It
        /// is also never empty, which lets FindKey use an empty string to mean "not found".
        /// </summary>
        internal readonly string Id = Guid.NewGuid().ToString();

        private OrchestratorTask(TTag tag)
        {
            Tag = tag;
        }

        internal OrchestratorTask(TTag tag, Func<TRetour> action) : this(tag)
        {
            Action = new Task<TRetour>(action);
        }

        internal OrchestratorTask((TTag Tag, Func<TRetour> Func) tuple) : this(tuple.Tag, tuple.Func)
        {
        }

        internal OrchestratorTask(TTag tag, Func<Task<TRetour>> actionAsync) : this(tag)
        {
            _WrappedAction = new Task<Task<TRetour>>(actionAsync);
            Action = _WrappedAction.Unwrap();
        }

        internal OrchestratorTask((TTag Tag, Func<Task<TRetour>> Func) tuple)
            : this(tuple.Tag, tuple.Func)
        {
        }

        internal void Lancer()
        {
            // Exactly one of these tasks is startable: the outer task for async jobs, or Action
            // for synchronous ones.
            if (_WrappedAction != null)
                _WrappedAction.Start();
            else
                Action.Start();
        }
    }
}

/// <summary>
///     Arguments d'un évènement comme en réception de fin de tâche
/// </summary>
/// <typeparam name="TTag">Le type de l'Id d'une tâche. Ne peux être nul</typeparam>
/// <typeparam name="TRetour">Le type retour des tâches</typeparam>
public sealed class OrchestratorEventArgs<TTag, TRetour> : EventArgs
{
    internal OrchestratorEventArgs(TTag tag, TRetour retour)
    {
        Tag = tag;
        Retour = retour;
    }

    /// <summary>
    ///     Id de la tâche
    /// </summary>
    public TTag Tag { get; }

    /// <summary>
    ///     Résultat de la tâche
    /// </summary>
    public TRetour Retour { get; }
}
