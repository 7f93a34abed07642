/*
 * Registers the services the controllers need and builds the request pipeline. The transaction,
 * portal, initialization and Gartavia services are singletons, so one instance of each serves
 * every request, while IGartaviaValidator is scoped per request. IP rate limiting reads its rules
 * from the IpRateLimiting section and keeps its counters in the in-memory cache. The pipeline runs
 * routing, then rate limiting, then CORS open to any origin, method and header, then the
 * controller endpoints.
 */
using AspNetCoreRateLimit;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using Gartavia.Services;
using Gartavia.Services.Interface;
using Gartavia.Core.ProximaX;
using Gartavia.Core.Interface;
using Gartavia.Utilities.Validation;
using Gartavia.Utilities.Interface;

namespace Gartavia.API
{
    public class Startup
    {
        /// <summary>
        /// This configuration is read straight from appsettings.json. Rate-limit options come
        /// instead from the host-supplied Configuration property.
        /// </summary>
        private static IConfiguration config = new ConfigurationBuilder().AddJsonFile("appsettings.json", optional: true, reloadOnChange: true).Build();

        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // This is registered after the host's own IConfiguration, and the container resolves a
            // single service from its last registration. So this appsettings-only instance is the
            // one injected into controllers.
            services.AddSingleton(config);
            services.AddOptions();
            services.AddMemoryCache();
            services.Configure<IpRateLimitOptions>(Configuration.GetSection("IpRateLimiting"));
            // The memory cache added above backs these policy and counter stores, so the limits
            // start over when the process restarts.
            services.AddSingleton<IIpPolicyStore, MemoryCacheIpPolicyStore>();
            services.AddSingleton<IRateLimitCounterStore, MemoryCacheRateLimitCounterStore>();
            services.AddSingleton<IHttpContextAccessor, HttpContextAccessor>();
            services.AddSingleton<IRateLimitConfiguration, RateLimitConfiguration>();
            services.AddSingleton<IProcessingStrategy, AsyncKeyLockProcessingStrategy>();
            services.AddMvc().SetCompatibilityVersion(Microsoft.AspNetCore.Mvc.CompatibilityVersion.Version_3_0);
            services.AddSingleton<ITransactionService, TransactionService>();
            services.AddSingleton<IProximaxBlockchainPortal, ProximaxBlockchainPortal>();
           
            services.AddSingleton<IInitializationService, InitializationService>();
            services.AddSingleton<IGartaviaService, GartaviaService>();
            services.AddControllers();
            services.AddCors();
            services.AddScoped<IGartaviaValidator, GartaviaValidator>();
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            app.UseRouting();
            // Placed after routing and before the endpoints, so rate-limited requests are turned
            // away before any controller runs.
            app.UseIpRateLimiting();
            app.UseCors(x => x.AllowAnyOrigin()
                .AllowAnyMethod()
                .AllowAnyHeader()
                .DisallowCredentials());
            app.UseEndpoints(endpoints =>
            {
                endpoints.MapControllers();
            });

        }
    }
}
