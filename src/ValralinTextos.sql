-- Base de textos del programa (ValralinTextos.mdb). Fuera de Windows se crea con:
--   sqlite3 ValralinTextos.mdb < ValralinTextos.sql
-- Idiomas: los idiomas que se ofrecen; cada uno es también el nombre de su tabla.
-- Enlace: el nombre de cada componente ("Textos[i]", control, formulario…) y su texto original.
-- Una tabla por idioma: el texto original y su traducción. Las listas de un combo van con "@/"
-- tras cada elemento.
-- ESPEntero: la lista que rellena CrearBD.

CREATE TABLE Idiomas (Idioma TEXT PRIMARY KEY);
CREATE TABLE Enlace (NombreComp TEXT PRIMARY KEY, Original TEXT NOT NULL);
CREATE TABLE Castellano (Original TEXT PRIMARY KEY, Traduccion TEXT NOT NULL);
CREATE TABLE English (Original TEXT PRIMARY KEY, Traduccion TEXT NOT NULL);
CREATE TABLE ESPEntero (NombreComp TEXT PRIMARY KEY, Original TEXT, Traduccion TEXT);

INSERT INTO Idiomas VALUES ('Castellano'), ('English');

INSERT INTO Enlace VALUES
	-- PPal
	('PPal', 'Configurador Valralin'),
	('tb_Opciones', 'Opciones'),
	('tb_Tiempos', 'Tiempos'),
	('tb_Medidas', 'Medidas'),
	('tb_Regulaciones', 'Regulaciones'),
	('tb_Umbrales', 'Umbrales'),
	('tb_Alarmas', 'Alarmas'),
	('tb_Contadores', 'Contadores'),
	('tb_ES', 'Ent/Sal'),
	('tb_2Zero', '2º Cero'),
	('tb_Sensores', 'Sensores'),
	('tb_TeleSeñal', 'TeleSeñal'),
	('tb_Rangos', 'Rangos'),
	('gb_Idioma', 'Idioma'),
	('lb_Idioma', 'Idioma'),
	('btn_LeerParametros', 'Leer parámetros'),
	('btn_EscrParametros', 'Escribir parámetros'),
	('btn_LeerHorario', 'Leer horario'),
	('btn_EscribirHorario', 'Escribir horario'),
	('btn_LeerTeleSeñal', 'Leer TeleSeñal'),
	('btn_EscrTeleseñal', 'Escribir TeleSeñal'),
	('umbrales1', '3F+N@/1F+N@/3F@/'),
	('Textos[23]', 'Atención!'),
	('Textos[42]', 'Tiempos'),
	('Textos[102]', 'Debe reiniciar la aplicación para que los cambios surtan efecto'),
	('Textos[103]', 'Atención!'),
	('Textos[151]', 'Val. Presión'),
	('Textos[152]', 'Val. Resistencia'),
	('Textos[153]', 'Val. Temperatura'),
	('nd_Salida1', 'Salida 1'),
	('nd_Salida2', 'Salida 2'),
	('nd_Salida3', 'Salida 3'),
	('nd_Salida4', 'Salida 4'),
	('nd_Salida5', 'Salida 5'),
	('nd_Salida6', 'Salida 6'),
	('nd_Salida7', 'Salida 7'),
	('nd_Salida8', 'Salida 8'),
	('nd_Salida9', 'Salida 9'),
	('nd_Salida10', 'Salida 10'),
	('nd_Salida11', 'Salida 11'),
	('nd_Salida12', 'Salida 12'),
	-- FRangos
	('FRangos', 'Rangos'),
	('lb_rangos1', 'Desde'),
	('lb_rangos2', 'Hasta'),
	('gb_Rangos', 'Tipo Arranque'),
	('btn_Aceptar', 'Aceptar'),
	('btn_CancBorr', 'Cancelar'),
	('TextosRangos[0]', 'Borrar'),
	('TextosRangos[1]', 'La hora inicial tiene que ser menor que la hora final del rango'),
	-- DataDef
	('DataDef', 'Datos de referencia'),
	('lb_Fases', 'Número de fases'),
	('lb_Tension', 'Tensión nominal (V)'),
	('lb_Frec', 'Frecuencia nominal (Hz)'),
	('btn_Cancelar', 'Cancelar');

-- En castellano cada texto es su propio original
INSERT INTO Castellano SELECT DISTINCT Original, Original FROM Enlace;

INSERT INTO English VALUES
	('Configurador Valralin', 'Valralin Configurator'),
	('Opciones', 'Options'),
	('Tiempos', 'Times'),
	('Medidas', 'Measurements'),
	('Regulaciones', 'Settings'),
	('Umbrales', 'Thresholds'),
	('Alarmas', 'Alarms'),
	('Contadores', 'Counters'),
	('Ent/Sal', 'In/Out'),
	('2º Cero', '2nd zero'),
	('Sensores', 'Sensors'),
	('TeleSeñal', 'Remote signals'),
	('Rangos', 'Ranges'),
	('Idioma', 'Language'),
	('Leer parámetros', 'Read parameters'),
	('Escribir parámetros', 'Write parameters'),
	('Leer horario', 'Read schedule'),
	('Escribir horario', 'Write schedule'),
	('Leer TeleSeñal', 'Read remote signals'),
	('Escribir TeleSeñal', 'Write remote signals'),
	('3F+N@/1F+N@/3F@/', '3Ph+N@/1Ph+N@/3Ph@/'),
	('Atención!', 'Warning!'),
	('Debe reiniciar la aplicación para que los cambios surtan efecto', 'Restart the application for the changes to take effect'),
	('Val. Presión', 'Press. value'),
	('Val. Resistencia', 'Resist. value'),
	('Val. Temperatura', 'Temp. value'),
	('Salida 1', 'Output 1'),
	('Salida 2', 'Output 2'),
	('Salida 3', 'Output 3'),
	('Salida 4', 'Output 4'),
	('Salida 5', 'Output 5'),
	('Salida 6', 'Output 6'),
	('Salida 7', 'Output 7'),
	('Salida 8', 'Output 8'),
	('Salida 9', 'Output 9'),
	('Salida 10', 'Output 10'),
	('Salida 11', 'Output 11'),
	('Salida 12', 'Output 12'),
	('Desde', 'From'),
	('Hasta', 'To'),
	('Tipo Arranque', 'Start type'),
	('Aceptar', 'OK'),
	('Cancelar', 'Cancel'),
	('Borrar', 'Delete'),
	('La hora inicial tiene que ser menor que la hora final del rango', 'The start time must be earlier than the end time of the range'),
	('Datos de referencia', 'Reference data'),
	('Número de fases', 'Number of phases'),
	('Tensión nominal (V)', 'Rated voltage (V)'),
	('Frecuencia nominal (Hz)', 'Rated frequency (Hz)');
