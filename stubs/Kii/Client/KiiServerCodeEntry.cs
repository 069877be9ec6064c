// Stand-in for the Kii client's server code calls: KiiServerCodeEntry, its argument and its result. The named
// function is one of the game's server functions stood in for under stubs/Kii/Server, run against the store with
// the current user as caller; its answer comes back as {"returnedValue": ...}.
using System;
using JsonOrg;
using GameServer;

namespace KiiCorp.Cloud.Storage
{
    public class KiiServerCodeEntry
    {
        private readonly string name;

        internal KiiServerCodeEntry(string name)
        {
            this.name = name;
        }

        // An unknown name answers NotFoundException; a function that fails answers BadRequestException.
        public void Execute(KiiServerCodeEntryArgument argument, KiiServerCodeEntryCallback callback)
        {
            KiiServerCodeExecResult result = null;
            Exception error = null;
            ServerFunction function;
            lock (KiiStore.Gate)
            {
                if (!ServerFunctions.Table.TryGetValue(name, out function))
                {
                    error = new NotFoundException("SERVER_CODE_NOT_FOUND: " + name);
                }
                else
                {
                    int before = KiiStore.Operations;
                    try
                    {
                        string caller = KiiUser.CurrentUser == null ? null : KiiUser.CurrentUser.Id;
                        string value = function(caller, new JsonObject(argument.Json.ToString()));
                        result = new KiiServerCodeExecResult(new JsonObject().Put("returnedValue", value), KiiStore.Operations - before);
                    }
                    catch (CloudException e)
                    {
                        error = e;
                    }
                    catch (Exception e)
                    {
                        error = new BadRequestException("SERVER_CODE_EXECUTION_FAILED in " + name + ": " + e);
                    }
                }
            }
            KiiCallbackPump.Post(delegate { callback(this, argument, result, error); });
        }
    }

    public class KiiServerCodeEntryArgument
    {
        private KiiServerCodeEntryArgument(JsonObject json)
        {
            Json = json;
        }

        internal JsonObject Json { get; private set; }

        public static KiiServerCodeEntryArgument NewArgument(JsonObject json)
        {
            return new KiiServerCodeEntryArgument(new JsonObject(json.ToString()));
        }
    }

    public class KiiServerCodeExecResult
    {
        internal KiiServerCodeExecResult(JsonObject returnedValue, int executedSteps)
        {
            ReturnedValue = returnedValue;
            ExecutedSteps = executedSteps;
        }

        public JsonObject ReturnedValue { get; private set; }

        // Store reads and writes the function made.
        public int ExecutedSteps { get; private set; }
    }
}
